using UnityEngine;

/// <summary>
/// A respawn point named "checkPoint_N". Reaching it moves the player's respawn here; InitObjects
/// are the objects that CGame resets when the player respawns at it.
/// </summary>
public class CCheckPoint : MonoBehaviour {

	public GameObject[] InitObjects = new GameObject[0];

	// true once this checkpoint has been reached.
	public bool useEvent = false;

	public void init() {
		useEvent = false;
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag != "Player" || useEvent)
			return;

		useEvent = true;

		CPlayer player = collision.gameObject.GetComponent<CPlayer> ();
		player.CheckPoint = int.Parse (gameObject.name.Substring ("checkPoint_".Length));
		player.setPlayerInitPosition (transform.position);
	}
}
