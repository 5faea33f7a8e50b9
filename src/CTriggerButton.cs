/*
 * Makes a pressable button that fires its inherited TriggerOn and TriggerOff events, either
 * directly or after a delay. iCount tracks overlapping colliders, so the button releases only when
 * the last one leaves.
 */
using UnityEngine;

public class CTriggerButton : CTriggerObject
{
	GameObject button1;
	bool bPressingButton;

	Collider2D lastCollider;
	Coroutine coroutine;

	int iCount;

	public CTriggerButton() {

	}

	public void Awake()
	{
		button1 = Etc.getChildGameObject(this.gameObject, "button1");
	}

	public void init() {
		isUsedCamera = false;

		if (coroutine != null) {
			StopCoroutine(coroutine);
		}
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		if (button1)
		{
			button1.transform.localPosition = new Vector3(0, 0, button1.transform.localPosition.z);
		}

		ShowConnectionObject();

		if (fTriggerOnDelay > 0.1f)
		{
			// Delays above 0.1 s run through a coroutine. Only the latest one is kept, so init can
			// stop it.
			coroutine = StartCoroutine(DelayTrigger(TriggerOn, fTriggerOnDelay));
		}
		else
		{
			EventDelegate.Execute(TriggerOn);
		}

		// Each entering collider fires TriggerOn again, and only exit is gated by the count.
		iCount++;
	}

	public void OnTriggerStay2D(Collider2D collision)
	{
	}

	public void OnTriggerExit2D(Collider2D collision)
	{
		iCount--;

		if (iCount > 0)
			return;

		if (button1)
		{
			button1.transform.localPosition = new Vector3(0, 0.15f, button1.transform.localPosition.z);
		}

		if (fTriggerOffDelay > 0.1f)
		{
			coroutine = StartCoroutine(DelayTrigger(TriggerOff, fTriggerOffDelay));
		}
		else
		{
			EventDelegate.Execute(TriggerOff);
		}
	}
}
