/*
 * Builds a menu object tree by hand and drives GenericSelectionUI and GenericNumericInputListUI
 * through it, checking which entries the five selection panels show, how scrolling shifts them,
 * and which callbacks fire. Menu makes the children each UI looks up by path, Entries makes
 * numbered data, and Shown reads back the text of every active panel in panel order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ListMenuTests : SceneTest {

	// A menu with the named children that the list UIs look up, made from their paths
	private static GameObject Menu(Type menuType, bool numeric) {
		// The root stays inactive while its children are added and is switched on only at the end,
		// so the UI component sees the complete tree when it becomes active.
		GameObject menu = Make("Menu", null, menuType);
		List<string> paths = new List<string> { "Header/Text", "Instructions/Text", "Scrollbar", "Scrollbar/ScrollUpButton",
			"Scrollbar/ScrollDownButton", "ButtonPanel/QuitButton" };
		// Numeric menus get an input field text and up and down buttons in each panel, plain menus
		// get a name and a description text, and both get five panels.
		for (int i = 1; i <= 5; i++) {
			paths.AddRange(numeric
				? new[] { "SelectionPanel_" + i + "/InputPanel/InputField/Text", "SelectionPanel_" + i + "/InputPanel/ButtonUp", "SelectionPanel_" + i + "/InputPanel/ButtonDown" }
				: new[] { "SelectionPanel_" + i + "/NameText", "SelectionPanel_" + i + "/DescriptionText" });
		}
		for (int i = 1; i <= 3; i++) {
			paths.Add("ButtonPanel/GenericButton_" + i + "/Text");
		}
		// Each path is walked part by part, reusing a child made for an earlier path, so
		// "Scrollbar" and "Scrollbar/ScrollUpButton" share one Scrollbar object and the
		// intermediate objects get no component.
		foreach (string path in paths) {
			GameObject parent = menu;
			foreach (string part in path.Split('/')) {
				Transform child = parent.transform.Find(part);
				parent = child != null ? child.gameObject : Make(part, parent);
			}
			// Only the last part gets a component: a path ending in "Text" gets a Text,
			// "Scrollbar" a Scrollbar, and anything else a Button, so
			// "SelectionPanel_1/InputPanel/ButtonUp" becomes a Button.
			parent.AddComponent(path.EndsWith("Text") ? typeof(Text) : path.EndsWith("Scrollbar") ? typeof(Scrollbar) : typeof(Button));
		}
		return Active(menu);
	}

	/// <summary>
	/// Keys run from 0 to count-1 and entry i is named "Entry i" with description "About i", so the
	/// shown text maps straight back to the entry index.
	/// </summary>
	private static Dictionary<int, SelectionData> Entries(int count) {
		Dictionary<int, SelectionData> entries = new Dictionary<int, SelectionData>();
		for (int i = 0; i < count; i++) {
			entries.Add(i, new SelectionData { Name = "Entry " + i, Description = "About " + i });
		}
		return entries;
	}

	/// <summary>
	/// Panels that the UI has deactivated are skipped, so with fewer entries than panels only the
	/// filled ones appear.
	/// </summary>
	private static string Shown(GameObject menu, string textPath) {
		List<string> shown = new List<string>();
		for (int i = 1; i <= 5; i++) {
			Transform panel = menu.transform.Find("SelectionPanel_" + i);
			if (panel.gameObject.activeSelf) {
				shown.Add(panel.Find(textPath).GetComponent<Text>().text);
			}
		}
		return string.Join(", ", shown);
	}

	[Fact]
	public void SelectionMenuShowsEntriesButtonsAndCallsBack() {
		GameObject menu = Menu(typeof(GenericSelectionUI), false);
		GenericSelectionUI ui = menu.GetComponent<GenericSelectionUI>();
		string called = "";
		ui.SelectionCallback = index => called += "select " + index + " ";

		// With exactly five entries every panel is used, and the scrollbar is expected to be
		// non-interactable since there is nothing to scroll.
		ui.Load("Characters", "Pick one", Entries(5));
		Assert.Equal("Characters", menu.transform.Find("Header/Text").GetComponent<Text>().text);
		Assert.Equal("Pick one", menu.transform.Find("Instructions/Text").GetComponent<Text>().text);
		Assert.Equal("About 0, About 1, About 2, About 3, About 4", Shown(menu, "DescriptionText"));
		Assert.False(menu.transform.Find("Scrollbar").GetComponent<Scrollbar>().interactable);

		// Reloading with two entries must hide panels 3 to 5 rather than leave the earlier entries
		// in them.
		ui.Load("Characters", "Pick one", Entries(2));
		Assert.Equal("Entry 0, Entry 1", Shown(menu, "NameText"));

		// Button 2 gets a label and a callback, while button 3 is never set up, so clicking it
		// must call nothing and it stays hidden.
		ui.SetupButton(2, "Play", index => called += "button " + index + " ");
		ui.ActivateQuitButton(true);
		ui.OnSelectClick(1);
		ui.OnButtonClick(2);
		ui.OnButtonClick(3);
		ui.OnClickQuit();
		Transform buttons = menu.transform.Find("ButtonPanel");
		Assert.Equal("Play", buttons.Find("GenericButton_2/Text").GetComponent<Text>().text);
		Assert.True(buttons.Find("GenericButton_2").gameObject.activeSelf);
		Assert.False(buttons.Find("GenericButton_3").gameObject.activeSelf);
		Assert.True(buttons.Find("QuitButton").gameObject.activeSelf);
		// Only the panel click and button 2 add to the string, and the quit click is seen through
		// Application.quitRequested.
		Assert.Equal("select 1 button 2 ", called);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ScrollingMovesTheShownEntriesOneAtATimeWithinTheList() {
		GameObject menu = Menu(typeof(GenericSelectionUI), false);
		GenericSelectionUI ui = menu.GetComponent<GenericSelectionUI>();
		// Eight entries over five panels leave three scroll steps, so the scrollbar must be
		// interactable.
		ui.Load("Characters", "Pick one", Entries(8));
		Assert.True(menu.transform.Find("Scrollbar").GetComponent<Scrollbar>().interactable);

		// Each call moves the window by one entry: after three calls the last five entries (3 to
		// 7) show, and a fourth call is held at the end.
		ui.OnScrollbarChange(1);
		ui.OnScrollbarChange(1);
		ui.OnScrollbarChange(1);
		Assert.Equal("Entry 3, Entry 4, Entry 5, Entry 6, Entry 7", Shown(menu, "NameText"));
		ui.OnScrollbarChange(1);
		Assert.Equal("Entry 3, Entry 4, Entry 5, Entry 6, Entry 7", Shown(menu, "NameText"));
		// A step of -1 moves back one, to entries 2 to 6.
		ui.OnScrollbarChange(-1);
		Assert.Equal("Entry 2, Entry 3, Entry 4, Entry 5, Entry 6", Shown(menu, "NameText"));

		// A list loaded after a scroll starts at its top, with the scrollbar at the top too
		ui.Load("Characters", "Pick one", Entries(8));
		Assert.Equal("Entry 0, Entry 1, Entry 2, Entry 3, Entry 4", Shown(menu, "NameText"));
		ui.OnScrollbarChange(1);
		Assert.Equal("Entry 1, Entry 2, Entry 3, Entry 4, Entry 5", Shown(menu, "NameText"));
		// After a further scroll, a three-entry list still shows all three entries from index 0,
		// with no empty or repeated panel.
		ui.Load("Characters", "Pick one", Entries(3));
		Assert.Equal("Entry 0, Entry 1, Entry 2", Shown(menu, "NameText"));
	}

	[Fact]
	public void NumericMenuButtonsCallBackWithTheShownEntryAndDirection() {
		GameObject menu = Menu(typeof(GenericNumericInputListUI), true);
		GenericNumericInputListUI ui = menu.GetComponent<GenericNumericInputListUI>();
		List<string> calls = new List<string>();
		// The callback gets the entry index and a direction, which the assertions expect as 1 for
		// up and -1 for down.
		ui.SelectionCallback = (index, direction) => calls.Add(index + " by " + direction);

		ui.Load("Settings", "Set each", Entries(8));
		ui.OnScrollbarChange(1);
		Assert.Equal("Entry 1, Entry 2, Entry 3, Entry 4, Entry 5", Shown(menu, "InputPanel/InputField/Text"));
		// After one scroll step panel 1 shows entry 1, so panel k shows entry k: ButtonUp on panel
		// 2 reports entry 2 and ButtonDown on panel 5 reports entry 5.
		menu.transform.Find("SelectionPanel_2/InputPanel/ButtonUp").GetComponent<Button>().onClick.Invoke();
		menu.transform.Find("SelectionPanel_5/InputPanel/ButtonDown").GetComponent<Button>().onClick.Invoke();

		Assert.Equal(new[] { "2 by 1", "5 by -1" }, calls);
		// Reloading with three entries clears the scroll offset, as it does in the selection menu.
		ui.Load("Settings", "Set each", Entries(3));
		Assert.Equal("Entry 0, Entry 1, Entry 2", Shown(menu, "InputPanel/InputField/Text"));
	}
}
