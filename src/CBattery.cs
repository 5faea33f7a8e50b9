using UnityEngine;

public class CBattery : CTriggerObject {

	/// <summary>
	/// Puts the battery back to off and cancels a pending delayed trigger.
	/// </summary>
	public void init() {
		isOn = false;
		StopAllCoroutines ();
	}

	public override int getObjectType() {
		return CTriggerObject.OBJ_BATTERY;
	}
}
