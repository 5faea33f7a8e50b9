/*
 * Toggles a 2D light by enabling or disabling its MeshRenderer and DynamicLight together; init
 * reapplies the DefaultOn state and the rotation saved in Awake.
 */
using UnityEngine;

public class CLight : MonoBehaviour {
	
	public bool DefaultOn = true;

	Quaternion rotation;

	public void Awake() {
		rotation = this.transform.localRotation;
	}

	// Use this for initialization
	public void Start () {
		init ();
	}
	
	public void onTrigger() {
		GetComponent<MeshRenderer> ().enabled = false;
		GetComponent<DynamicLight2D.DynamicLight> ().enabled = false;
	}

	public void offTrigger() {
		GetComponent<MeshRenderer> ().enabled = true;
		GetComponent<DynamicLight2D.DynamicLight> ().enabled = true;
	}

	public void init() {

		//기본값이 On(어두운)상태
		if (DefaultOn)
			offTrigger ();
		else
			onTrigger ();

		this.transform.localRotation = rotation;
	}
}
