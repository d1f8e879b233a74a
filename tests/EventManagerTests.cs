/*
 * Checks that EventManager calls a listener only for the event name it registered under, and only
 * until it stops listening, and that triggering with no EventManager in the scene logs an error.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class EventManagerTests : SceneTest {

	[Fact]
	public void ListenersAreCalledByNameUntilTheyStopListening() {
		Active(Make("EventManager", null, typeof(EventManager)));
		int calls = 0;
		UnityAction listener = () => calls++;

		EventManager.StartListening("onDoorOpened", listener);
		EventManager.TriggerEvent("onDoorOpened");
		EventManager.TriggerEvent("onDoorClosed");
		EventManager.StopListening("onDoorOpened", listener);
		EventManager.TriggerEvent("onDoorOpened");

		Assert.Equal(1, calls);
	}

	[Fact]
	public void ASceneWithoutEventManagerLogsAnError() {
		// Record.Exception swallows anything the trigger throws, so only the logged text is
		// checked.
		string log = Log(() => Record.Exception(() => EventManager.TriggerEvent("onJump")));
		Assert.Contains("There needs to be one active EventManger script", log);
	}
}
