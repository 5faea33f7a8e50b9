/*
 * Implements a two-state lever. useSwitch calls onSwitch or offSwitch according to isOn, and each
 * plays the matching GearStick clip and sound and runs the TriggerOn or TriggerOff list, either at
 * once or through DelayTrigger. Awake drops any CTriggerButton on the object and takes the
 * TargetPosition child as the interaction point; init resets to the off pose and cancels a pending
 * delayed list.
 */
using UnityEngine;

public class CGearStick : CTriggerObject {
	
	Animation _animation;
	AudioSource _sound;

	public AudioClip onSoundClip;
	public AudioClip offSoundClip;

	Coroutine coroutine;

	// Use this for initialization
	public void Awake () {
		_animation = GetComponent<Animation> ();
		_sound = GetComponent<AudioSource> ();
		CTriggerButton button = GetComponent<CTriggerButton> ();

		TargetPosition = Etc.getChildGameObject (this.gameObject, "TargetPosition").transform;

		if (button)
			Destroy (button);

		init ();
	}

	public void init() {
		_animation.Play ("GearStick off");
		isOn = false;

		if (coroutine != null)
			StopCoroutine (coroutine);
	}

	public void OnTriggerEnter2D(Collider2D collision) {
		if ( collision.tag == "Player") {
			collision.gameObject.GetComponent<CPlayer> ().setTouchTrigger (this.gameObject);
		}
	}

	void OnTriggerExit2D(Collider2D collision) {
		if (collision.tag == "Player") {
			collision.gameObject.GetComponent<CPlayer> ().setTouchTrigger (null);
		}
	} 

	public void onSwitch() {
		ShowConnectionObject ();
		// Stopping the pending coroutine keeps an earlier delayed off list from firing after this
		// on.
		if (coroutine != null)
			StopCoroutine (coroutine);

		_animation.Play ("GearStick on");
		if (_sound)
			_sound.PlayOneShot (onSoundClip);

		// The delay is used only above 0.1 seconds and while the camera is enabled. After
		// disableCamera, even a 2-second fTriggerOnDelay is skipped and the list runs at once.
		if (fTriggerOnDelay > 0.1f && !isDontUseCamera) {
			coroutine = StartCoroutine (DelayTrigger (TriggerOn, fTriggerOnDelay));
		} else
			EventDelegate.Execute (TriggerOn);

		isOn = true;
	}

	public void offSwitch() {
		if (coroutine != null)
			StopCoroutine (coroutine);
		_animation.Play ("GearStick off");
		if (_sound)
			_sound.PlayOneShot (offSoundClip);

		if (fTriggerOffDelay > 0.1f && !isDontUseCamera) {
			coroutine = StartCoroutine (DelayTrigger (TriggerOff, fTriggerOffDelay));
		} else
			EventDelegate.Execute (TriggerOff);
		isOn = false;
	}

	public override void useSwitch() {
		if (!isOn)
			onSwitch ();
		else
			offSwitch ();
	}

	public override int getTriggerType() {
		return CTriggerObject.TYPE_LEVER;
	}

	public override int getObjectType() {
		return CTriggerObject.OBJ_GEAR_STICK;
	}
}
