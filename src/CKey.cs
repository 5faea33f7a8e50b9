using UnityEngine;

public class CKey : MonoBehaviour {

	// Use this for initialization
	public void Awake () {

	}

	/// <summary>
	/// Only reactivates the object. Awake does nothing.
	/// </summary>
	public void init() {
		gameObject.SetActive (true);
	}
}
