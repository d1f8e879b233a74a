/*
 * Shows up to five entries of a dictionary as name and description text in fixed panels, with a
 * scrollbar when there are more, plus three configurable buttons and a quit button. Load looks up
 * the child objects on first use, hides every panel and button, sets the header and instructions,
 * and fills the panels from key 0. Scrolling recomputes the first key shown and refills the same
 * panels. Unlike the numeric list, the panels are not rebound here; OnSelectClick passes on
 * whatever single index its caller gives it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;


public class GenericSelectionUI : MonoBehaviour {

	[SerializeField]
	private Text uiHeaderText = null;
	[SerializeField]
	private Text uiInstructions = null;
	[SerializeField]
	private Scrollbar uiSelectionScrollbar = null;

	/// <summary>
	/// Panels are keyed 1 to 5 and buttons 0 (quit) to 3, all filled in loadUIElements; indexing
	/// them before the first Load throws KeyNotFoundException.
	/// </summary>
	private Dictionary<int, GameObject> uiSelectionPanels = new Dictionary<int, GameObject>();
	private Dictionary<int, GameObject> uiButtons = new Dictionary<int, GameObject>();
	private Dictionary<int, System.Action<int>> buttonCallbacks = new Dictionary<int, Action<int>>();

	/// <summary>
	/// The caller's dictionary, read by keys startDataIndex upward, so its keys are treated as 0 to
	/// Count - 1.
	/// </summary>
	private Dictionary<int, SelectionData> selectionDataList = null;
	private System.Action<int> selectionCallback = null;

	[SerializeField]
	private int startDataIndex = 0;
	[SerializeField]
	private float scrollRatio = 0.0F;

	/// <summary>
	/// Prevents the lookups from repeating, where Dictionary.Add would throw on the existing keys.
	/// </summary>
	private bool UIElementsLoaded = false;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//---------------
	// Setup UI
	//---------------
	private void loadUIElements()
	{
		if (!this.UIElementsLoaded)
		{
			// Load UI text elements
			this.uiHeaderText 			= this.transform.Find("Header/Text").GetComponent<Text>();
			this.uiInstructions 		= this.transform.Find("Instructions/Text").GetComponent<Text>();
			this.uiSelectionScrollbar 	= this.transform.Find("Scrollbar").GetComponent<Scrollbar>();

			// Load Selection Panels
			this.uiSelectionPanels.Add(1, this.transform.Find("SelectionPanel_1").gameObject);
			this.uiSelectionPanels.Add(2, this.transform.Find("SelectionPanel_2").gameObject);
			this.uiSelectionPanels.Add(3, this.transform.Find("SelectionPanel_3").gameObject);
			this.uiSelectionPanels.Add(4, this.transform.Find("SelectionPanel_4").gameObject);
			this.uiSelectionPanels.Add(5, this.transform.Find("SelectionPanel_5").gameObject);

			// Load Buttons
			this.uiButtons.Add(0, this.transform.Find("ButtonPanel/QuitButton").gameObject);
			this.uiButtons.Add(1, this.transform.Find("ButtonPanel/GenericButton_1").gameObject);
			this.uiButtons.Add(2, this.transform.Find("ButtonPanel/GenericButton_2").gameObject);
			this.uiButtons.Add(3, this.transform.Find("ButtonPanel/GenericButton_3").gameObject);

			this.UIElementsLoaded = true;
		}

		// Reset UI Elements
		this.initialize();
	}
	//----------------
	// UI Elemnt Methods
	//---------------
	private void initialize()
	{
		// Hides panels and buttons on every Load; buttons have to be set up again after each Load
		// to reappear.
		this.uiSelectionPanels[1].SetActive(false);
		this.uiSelectionPanels[2].SetActive(false);
		this.uiSelectionPanels[3].SetActive(false);
		this.uiSelectionPanels[4].SetActive(false);
		this.uiSelectionPanels[5].SetActive(false);

		this.uiButtons[0].SetActive(false);
		this.uiButtons[1].SetActive(false);
		this.uiButtons[2].SetActive(false);
		this.uiButtons[3].SetActive(false);

		
	}

	// selectionCallback
	public Action<int> SelectionCallback
	{
		// Write-only; clicks are dropped while it is unset.
		set { this.selectionCallback = value; }
	}
	// Button Panel
	public void SetupButton(int buttonIndex, string name, System.Action<int> callback)
	{
		// Index 0, the quit button, is skipped and only keys 1 to 3 exist. A repeated index
		// overwrites both its label and its callback.
		if (buttonIndex > 0)
		{
			this.uiButtons[buttonIndex].transform.Find("Text").GetComponent<Text>().text = name;
			if (this.buttonCallbacks.ContainsKey(buttonIndex))
			{
				this.buttonCallbacks[buttonIndex] = callback;
			}
			else
			{
				this.buttonCallbacks.Add(buttonIndex, callback);	
			}
			this.uiButtons[buttonIndex].SetActive(true);

		}
	}
	public void ActivateQuitButton(bool activate)
	{
		this.uiButtons[0].SetActive(activate);
	}

	//-------------
	// EventTriggers
	//-------------
	public void OnClickQuit()
	{
		// Application.Quit closes a built player and has no effect in the editor.
		Application.Quit();
	}
		
	// OnChangeScroll, called from ScrollBar
	public void OnScrollbarChange(int direction)
	{
		if (direction != 0)
		{
			// Example: 10 entries give a step of 0.2, so after two steps down the value is 0.4,
			// and 0.4 × 5 = 2 makes key 2 the top entry.
			this.uiSelectionScrollbar.value += (this.scrollRatio * direction);
			// The first entry shown is the scrollbar's position over the Count - 5 hidden entries.
			this.startDataIndex = (int)Math.Round(this.uiSelectionScrollbar.value * (this.selectionDataList.Count - 5));
			this.refreshSelectionList();
		}
		Debug.Log ("OnScrollbarChange [" + this.uiSelectionScrollbar.value + "]");

	}

	/// <summary>
	/// No index is bound by this class; the value is passed through unchanged.
	/// </summary>
	public void OnSelectClick(int selectionIndex)
	{
		if (this.selectionCallback != null)
		{
			this.selectionCallback (selectionIndex);
		}
	}

	public void OnButtonClick(int buttonIndex)
	{
		// Ignores index 0 and indexes that were never set up; the callback receives the button's
		// own index.
		if (buttonIndex > 0 &&
			this.buttonCallbacks.ContainsKey(buttonIndex))
		{
			this.buttonCallbacks[buttonIndex](buttonIndex);
		}
	}

	//-----------------------
	// Methods
	//-----------------------

	// Load data into UI
	// data dictionary can have n numebr of entries #'s not important
	public void Load(string header, string instructions, Dictionary<int, SelectionData> data)
	{
		this.loadUIElements();

		this.uiHeaderText.text = header;
		this.uiInstructions.text = instructions;

		this.selectionDataList = data;
		// Five or fewer entries need no scrolling, so the bar is made non-interactive and
		// scrollRatio is left unchanged.
		if (this.selectionDataList.Count <= 5)
		{
			this.activateScrollbar(false);
		}
		else
		{
			// Example: 6 entries leave one hidden, so a single step of 1 covers the whole bar.
			this.scrollRatio = (1F / (this.selectionDataList.Count - 5));
			this.activateScrollbar(true);
		}
		// A new list starts at its top
		this.startDataIndex = 0;
		// The bar and startDataIndex are reset together, so the first scroll step starts from the
		// top.
		this.uiSelectionScrollbar.value = 0F;
		this.refreshSelectionList();
	}

	// Turn the scrollbar on or off
	private void activateScrollbar(bool active)
	{
		this.uiSelectionScrollbar.interactable = active;
		this.uiSelectionScrollbar.transform.Find("ScrollUpButton").gameObject.GetComponent<Button>().interactable = active;
		this.uiSelectionScrollbar.transform.Find("ScrollDownButton").gameObject.GetComponent<Button>().interactable = active;
	}

	// Update each of the panels from startDataIndex
	private void refreshSelectionList()
	{
		// With no entry at startDataIndex, the panels keep their current state.
		if (this.selectionDataList.Count > this.startDataIndex)
		{

			// Update all 5 Panels from starDataIndex
			for (int i = 1; i <= 5; i++)
			{
				// Panels beyond the last key are hidden; e.g. with 2 entries, panels 3 to 5 are
				// hidden.
				int dataIndex = this.startDataIndex + (i - 1);
				if (this.selectionDataList.Count > dataIndex)
				{
					this.updateSelection(i, this.selectionDataList[dataIndex]);
					this.uiSelectionPanels[i].SetActive(true);
				}
				else
				{
					// Empty List Position, hide panel
					this.uiSelectionPanels[i].SetActive(false);
				}
			}
		}
	}
	// Update each individual panel in the list
	private void updateSelection(int index, SelectionData selectionData)
	{
		// Only the two texts change; the panel keeps no record of which key it shows.
		Text nameText 			= this.uiSelectionPanels[index].transform.Find("NameText").GetComponent<Text>();
		Text descriptionText 	= this.uiSelectionPanels[index].transform.Find("DescriptionText").GetComponent<Text>();

		nameText.text = selectionData.Name;
		descriptionText.text = selectionData.Description;
	}
}
