using UnityEngine;

/// <summary>
/// init() puts back the active state, local position and rotation that the door had on Awake.
/// </summary>
public class CDoor : MonoBehaviour {

	bool active;
	Vector3 position;
	Quaternion rotation;

	public void Awake() {
		active = gameObject.activeSelf;
		position = transform.localPosition;
		rotation = transform.localRotation;
	}

	public void init() {
		gameObject.SetActive (active);
		transform.localPosition = position;
		transform.localRotation = rotation;
	}
}
