/*
 * Applies zone effects to bodies tagged BOX, WATER_OBJECT or TRANSPORT, and to the player, while
 * they overlap the BoxCollider2D. With useGravity off, their velocity is set to forceDir on every
 * stay callback. With it on, their gravityScale becomes GravityScale on entry. usePlayerGravity
 * swaps the CPlayer gravity and jumpHeight. init enables or disables the collider to match isOn.
 */
using UnityEngine;

public class CForceArea : MonoBehaviour {

	//바람방향
	public Vector2 forceDir;
	public bool isOn;

	[Space(32)]
	//바람 영역 중력
	public bool useGravity = false;
	public float GravityScale;
	//가벼운 플레이어 체크
	[Space(8)]
	public bool usePlayerGravity = false;
	public float PlayerGravityScale;

	// Use this for initialization
	public void Awake () {
		init ();
	}

	public void init() {
		if (isOn)
			enable ();
		else
			disable ();
	}

	public void OnTriggerEnter2D(Collider2D collision) {
		if (useGravity) {
			if (collision.gameObject.tag == "BOX" || collision.gameObject.tag == "WATER_OBJECT" || collision.gameObject.tag == "TRANSPORT") {
				Rigidbody2D body = collision.GetComponent<Rigidbody2D> ();

				if (body)
					body.gravityScale = GravityScale;
			}
		}


		if (usePlayerGravity) {
			if (collision.gameObject.tag == "Player") {

				collision.gameObject.GetComponent<CPlayer> ().gravity = PlayerGravityScale;
				collision.gameObject.GetComponent<CPlayer> ().jumpHeight = 1;
			}
		}
	}

	public void OnTriggerStay2D(Collider2D collision) {
		if (!useGravity) {
			if (collision.gameObject.tag == "BOX" || collision.gameObject.tag == "WATER_OBJECT" || collision.gameObject.tag == "TRANSPORT") {
				Rigidbody2D body = collision.GetComponent<Rigidbody2D> ();

				if (body)
					body.velocity = forceDir;
			}
		}
	}

	/// <summary>
	/// Tagged bodies get gravityScale 1 back on exit whether or not useGravity is set.
	/// </summary>
	public void OnTriggerExit2D(Collider2D collision) {
		if (collision.gameObject.tag == "BOX" || collision.gameObject.tag == "WATER_OBJECT" || collision.gameObject.tag == "TRANSPORT") {
			Rigidbody2D body = collision.GetComponent<Rigidbody2D> ();

			if (body)
				body.gravityScale = 1;
		}

		if (usePlayerGravity) {
			if (collision.gameObject.tag == "Player") {

				// Sets the player back to gravity -10 and jumpHeight 0.5 on leaving, undoing the
				// values set on entry.
				collision.gameObject.GetComponent<CPlayer> ().gravity = -10;
				collision.gameObject.GetComponent<CPlayer> ().jumpHeight = 0.5f;
			}
		}
	}

	public void enable() {
		GetComponent<BoxCollider2D> ().enabled = true;
	}

	public void disable() {
		GetComponent<BoxCollider2D> ().enabled = false;
	}
}
