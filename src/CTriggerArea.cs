/*
 * Runs the inherited TriggerOn list when a collider whose tag is listed in TriggerObjectTags
 * enters, and TriggerOff when one leaves. Either list goes through DelayTrigger when its delay
 * exceeds 0.1 seconds.
 */
using UnityEngine;

public class CTriggerArea : CTriggerObject {

	public bool onlyOnce = false;

    bool useOnEvent = false;
    bool useOffEvent = false;

    public string[] TriggerObjectTags;

	public void init() {
		useOnEvent = false;
		useOffEvent = false;
	}

	public void OnTriggerEnter2D(Collider2D collision) {

        bool bFind = false;
        for (int i = 0; i < TriggerObjectTags.Length; ++i)
        {
            if(TriggerObjectTags[i] == collision.tag)
            {
                bFind = true;
                break;
            }
        }
        
		if (bFind)
		{
			// With onlyOnce, enter and exit may each fire one time, tracked separately until init
			// clears both flags.
			if (onlyOnce) {
				if(useOnEvent)
					return;
				else if (!useOnEvent) 
					useOnEvent = true;
			}

			// Only entry pans the camera to the connected object; exit does not.
			ShowConnectionObject ();

			if (fTriggerOnDelay > 0.1f) {
				// The coroutine is not stored, so init does not cancel a delayed list already
				// started.
				StartCoroutine (DelayTrigger (TriggerOn, fTriggerOnDelay));
			} else
				EventDelegate.Execute (TriggerOn);
		}
	}


	public void OnTriggerExit2D(Collider2D collision) {

        bool bFind = false;
        for (int i = 0; i < TriggerObjectTags.Length; ++i)
        {
            if (TriggerObjectTags[i] == collision.tag)
            {
                bFind = true;
                break;
            }
        }
        
		if (bFind) {


			if (onlyOnce) {
				if (useOffEvent)
					return;
				else if (!useOffEvent)
					useOffEvent = true;
			}

			if (fTriggerOffDelay > 0.1f) {
                                    		StartCoroutine (DelayTrigger (TriggerOff, fTriggerOffDelay));
			} else
				EventDelegate.Execute (TriggerOff);

		}
	}
}
