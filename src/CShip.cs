/*
 * Moves a ship sideways by force. moveLeft, moveRight and moveCancel set iMoveState to 0, 1 or -1,
 * and Update pushes by fMoveSpeed in that direction. FixedUpdate caps speed at 0.5 while a move is
 * active. init stops the body and restores the transform saved in Awake.
 */
using UnityEngine;

public class CShip : MonoBehaviour {

	Vector3 position;
	Quaternion rotation;
	Vector3 scale;

	public float fMoveSpeed;

	int iMoveState;

	Rigidbody2D body;
	AudioSource sounder;

	// Use this for initialization
	void Awake () {

		body = GetComponent<Rigidbody2D> ();

		position = this.transform.localPosition;
		rotation = this.transform.localRotation;
		scale = this.transform.localScale;

		sounder = GetComponent<AudioSource> ();

		init ();
	}

	public void init() {
		body.velocity = Vector2.zero;
		body.angularVelocity = 0;

		iMoveState = -1;
		
		this.transform.localPosition = position;
		this.transform.localRotation = rotation;
		this.transform.localScale = scale;
	}
	
	public void FixedUpdate () {

		if (iMoveState > -1) {
			body.velocity = Vector2.ClampMagnitude (body.velocity, 0.5f);
		}
	}	


	public void Update() {
		if (iMoveState == 0)
			body.AddForce (new Vector2 (-fMoveSpeed, 0.0f));
		else if (iMoveState == 1)
			body.AddForce (new Vector2 (fMoveSpeed, 0.0f));

		// The engine sound is audible only while horizontal speed exceeds 0.2 in either direction.
		if (body.velocity.x > 0.2f || body.velocity.x < -0.2f) {
			sounder.mute = false;
		}else
			sounder.mute = true;
	}

	public void moveLeft() {
		iMoveState = 0;
	}

	public void moveRight() {
		iMoveState = 1;
	}

	public void moveCancel() {
		iMoveState = -1;
	}
		
}
