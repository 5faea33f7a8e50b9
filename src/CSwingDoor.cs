/*
 * Makes a hinged door that can be reset. Awake records its local transform and rigidbody type, and
 * init restores them and stops all motion. onTrigger switches the body to Dynamic so the hinge
 * lets it swing. Awake must run before init.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(HingeJoint2D))]
[RequireComponent(typeof(BoxCollider2D))]
public class CSwingDoor : MonoBehaviour {
	private Vector3 position;
	private Quaternion rotation;
	private Vector3 scale;
	private Rigidbody2D body;
	private RigidbodyType2D bodyType;

	public CSwingDoor() {

	}


	public void Awake() {
		position = transform.localPosition;
		rotation = transform.localRotation;
		scale = transform.localScale;

		body = GetComponent<Rigidbody2D>();
		bodyType = body.bodyType;
	}
		
	public void init() {

		transform.localPosition = position;
		transform.localRotation = rotation;
		transform.localScale = scale;

		body.bodyType = bodyType;
		body.velocity = Vector2.zero;
		body.angularVelocity = 0f;

	}

	public void onTrigger() {
		body.bodyType = RigidbodyType2D.Dynamic;
	}

	public void offTrigger() {

	}

}
