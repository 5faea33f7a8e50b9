/*
 * Base class for switchable objects. It holds the TriggerOn and TriggerOff event lists with their
 * delays, the camera pan that shows ShowCameraTarget for fConnectionObjectShowTime, and the button
 * target point. Subclasses override useSwitch, getTriggerType and getObjectType, whose base
 * versions do nothing or return -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CTriggerObject : MonoBehaviour {

	//Trigger Type
	public const int TYPE_BUTTON = 0;
	public const int TYPE_LEVER = 1;

	//Object Tye
	public const int OBJ_GEAR_STICK = 0;
	public const int OBJ_BATTERY = 1;
	public const int OBJ_ELEVATOR = 2;
	public const int OBJ_BUTTON_BOX = 3;

	[Space(32)]
	public Camera Camera;
	public GameObject ShowCameraTarget;

	[Space(32)]
	public float fTriggerOnDelay;
	public float fTriggerOffDelay;

	protected Transform TargetPosition;

	public List<EventDelegate> TriggerOn = new List<EventDelegate>();
	public List<EventDelegate> TriggerOff = new List<EventDelegate>();

	protected bool isOn = false;

	public float fConnectionObjectShowTime = 1.5f;
	protected bool isDontUseCamera = false;

	public bool useOnlyOnceCameraShow = false;
	protected bool isUsedCamera = false;

	public void ShowConnectionObject() {
	
		// isUsedCamera is set only when both ShowCameraTarget and a Camera carrying SmoothFollow
		// exist, so a skipped pan does not use up the once-only show.
		if (useOnlyOnceCameraShow && isUsedCamera)
			return;

		if (isDontUseCamera)
			return;
		if (ShowCameraTarget && Camera) {
			Camera.GetComponent<SmoothFollow> ().ChangeTargetAndReturn (ShowCameraTarget, fConnectionObjectShowTime);
			isUsedCamera = true;
		}
	}

	public void enableCamera() {
		isDontUseCamera = false;
	}

	public void disableCamera() {
		isDontUseCamera = true;
	}

	protected IEnumerator DelayTrigger(List<EventDelegate> Trigger, float fDelay) {

		yield return new WaitForSeconds(fDelay);
		EventDelegate.Execute (Trigger);
	}

	public virtual void useSwitch() {
	
	}

	public virtual int getTriggerType() {
		return -1;
	}

	public virtual int getObjectType() {
		return -1;
	}

	public Transform getButtonTargetPosition() {
		return TargetPosition;
	}

	public bool IsOn() {
		return isOn;
	}
}
