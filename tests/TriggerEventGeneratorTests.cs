/*
 * Checks that TriggerEventGenerator raises the event names set in its fields once for each enter,
 * stay and exit message it gets from a collider.
 */
using UnityEngine;
using Xunit;

public class TriggerEventGeneratorTests : SceneTest {

	[Fact]
	public void EnterStayAndExitRaiseTheirEvents() {
		Active(Make("EventManager", null, typeof(EventManager)));
		GameObject zone = Make("Ground", null, typeof(TriggerEventGenerator));
		TriggerEventGenerator generator = zone.GetComponent<TriggerEventGenerator>();
		// The names are set by reflection while the zone is still inactive, so they are in place
		// before Active switches it on.
		Set(generator, "enterTriggerEventName", "onEnterZone");
		Set(generator, "stayTriggerEventName", "onGrounded");
		Set(generator, "exitTriggerEventName", "onExitZone");
		Active(zone);
		string raised = "";
		EventManager.StartListening("onEnterZone", () => raised += "enter ");
		EventManager.StartListening("onGrounded", () => raised += "stay ");
		EventManager.StartListening("onExitZone", () => raised += "exit");
		Collider player = Active(Make("Player", null, typeof(Collider))).GetComponent<Collider>();

		zone.SendMessage("OnTriggerEnter", player);
		zone.SendMessage("OnTriggerStay", player);
		zone.SendMessage("OnTriggerStay", player);
		zone.SendMessage("OnTriggerExit", player);

		// The two stay messages give two stay events, between one enter and one exit.
		Assert.Equal("enter stay stay exit", raised);
	}
}
