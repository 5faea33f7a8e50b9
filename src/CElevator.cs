/*
 * Drives a lever-operated elevator that the required CMoveObject moves. useSwitch toggles isOn,
 * runs the TriggerOn or TriggerOff list and starts the up or down clip.
 * Finish_ElevatorUpDownMotion then sets obj.bMove and starts the looping move sound. Update
 * watches for arrival, then stops the sound and plays the matching end clip. Door and move sounds
 * play only after useSwitch has set useSound, and init returns everything to the lowered, stopped
 * pose.
 */
using UnityEngine;

[RequireComponent(typeof(CMoveObject))]
public class CElevator : CTriggerObject {

	CMoveObject obj;

	Animation _animation;
	AudioSource _sounder;

	Coroutine coroutine;

	/// <summary>
	/// Set once the destination is reached and cleared when a move is prepared or finished. While
	/// it is set, Update stops adjusting volume and the Ani_PlayElevator methods skip their clip.
	/// </summary>
	bool isArrival = false;
	bool isPlayUp = false;

	/// <summary>
	/// Index 0 is the door-open clip, 1 the door-close clip and 2 the looping move clip.
	/// </summary>
	public AudioClip[] audios;

	/// <summary>
	/// The y of obj.getDir() captured when motion starts, used by Update as the divisor for travel
	/// progress.
	/// </summary>
	float distance;

	bool useSound = false;

	public bool isEnable = false;

	 // Use this for initialization
	public void Awake () {
		obj = GetComponent<CMoveObject> ();

		_animation = GetComponent<Animation>();
		_sounder = GetComponent<AudioSource>();
		CTriggerButton button = GetComponent<CTriggerButton> ();

		TargetPosition = Etc.getChildGameObject (this.gameObject, "TargetPosition").transform;

		if (button)
			Destroy (button);
		
		this.gameObject.tag = "ELEVATOR";


		init ();
	}

	public void init() {

		useSound = false;
		isOn = false;
		obj.bMove = false;
		isArrival = false;
		isEnable = true;

		_animation.Play("elevator down end");

		if (coroutine != null)
			StopCoroutine (coroutine);
	}

	//CMoveObject가 child 일 경우 MoveObject 부터 출력되서
	//처음각을 설정하고 호출을 해줘야 문제가 없다.
	public void PrepareMove () {
		obj.bMove = false;
		isArrival = false;
	}

	 // Update is called once per frame
	public void Update () {

		if (!obj.bMove)
			return;

		if (!isArrival) {
			//목적위치 도착했을때
			if (obj.isArrivalDes ()) {
				_sounder.loop = false;
				_sounder.Stop ();

				if (_animation) {
					if (isPlayUp)
						_animation.Play ("elevator up end");
					else
						_animation.Play ("elevator down end");
				}

				isArrival = true;

			}

			// div is the current y over distance, so volume peaks at div 0.5 and falls to zero at
			// both ends. For example, distance 4, current y 3 and iVolume 80 give div 0.75 and
			// volume (1 - 0.75) * 0.8 = 0.2.
			float div = obj.getDir ().y / distance;

			float music_Volume = 1f;

			if (MultiPlayMenuManager.Instance)
				music_Volume = MultiPlayMenuManager.Instance.mProgress.data.iVolume * 0.01f;
			
			if (div > 0.5f)
				_sounder.volume = (1 - div) * music_Volume;
			else
				_sounder.volume = div * music_Volume;
			
		}
	}

	public void Ani_PlayElevatorDown() {
		if (obj.bMove)
			return;
		if (!isArrival)
			_animation.Play ("elevator down");
		isPlayUp = false;
	}

	public void Ani_PlayElevatorUp() {
		if (obj.bMove)
			return;
		if (!isArrival)
			_animation.Play ("elevator up");
		isPlayUp = true;
	}

	public void Finish_ElevatorUpDownMotion() {
		obj.bMove = true;
		obj.isRepeatMoving = false;
		isArrival = false;
		distance = obj.getDir ().y;

		if (useSound) {
			_sounder.volume = 0;
			_sounder.loop = true;
			_sounder.clip = audios [2];
			_sounder.Play ();
		}
	}

	public void Ani_DoorOpenSound()
	{
		if (audios.Length == 0)
			return;

		if (!useSound)
			return;
		
		_sounder.volume = 1;
		_sounder.PlayOneShot (audios [0]);
	}

	public void Ani_DoorCloseSound()
	{
		if (audios.Length == 0)
			return;

		if (!useSound)
			return;
		
		_sounder.volume = 1;
		_sounder.PlayOneShot (audios [1]);
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if ( collision.tag == "Player") {
			collision.gameObject.GetComponent<CPlayer> ().setTouchTrigger (this.gameObject);
		}
	}

	void OnTriggerExit2D(Collider2D collision) {
		if (collision.tag == "Player") {
			collision.gameObject.GetComponent<CPlayer> ().setTouchTrigger (null);
		}
	} 

	/// <summary>
	/// Enables sounds and clears isEnable until enableSwitch or init sets it again. The clip
	/// direction is chosen afterwards from the sign of getDir().y, up only when positive.
	/// </summary>
	public override void useSwitch() {
		
		useSound = true;
		isEnable = false;

		if (!isOn) {
			isOn = true;

			if (fTriggerOnDelay > 0.1f) {
				coroutine = StartCoroutine (DelayTrigger (TriggerOn, fTriggerOnDelay));
			} else
				EventDelegate.Execute (TriggerOn);

		} else {
			isOn = false;

			if (fTriggerOffDelay > 0.1f) {
				coroutine = StartCoroutine (DelayTrigger (TriggerOff, fTriggerOffDelay));
			} else
				EventDelegate.Execute (TriggerOff);
		}

		if (obj.getDir ().y > 0)
			Ani_PlayElevatorUp ();
		else
			Ani_PlayElevatorDown ();
	}
	public override int getTriggerType() {
		return CTriggerObject.TYPE_LEVER;
	}

	public override int getObjectType() {
		return CTriggerObject.OBJ_ELEVATOR;
	}

	public void enableSwitch() {
		isEnable = true;
	}
}
