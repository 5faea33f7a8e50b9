using UnityEngine;

public class CButtonBox : CTriggerObject {

	/// <summary>
	/// Puts the button box back to off and cancels a pending delayed trigger.
	/// </summary>
	public void init() {
		isOn = false;
		StopAllCoroutines ();
	}

	public override int getObjectType() {
		return CTriggerObject.OBJ_BUTTON_BOX;
	}
}
