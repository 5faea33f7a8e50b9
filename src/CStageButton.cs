/*
 * Shrinks a stage button as it moves away from the centre of the StageMenu panel's clip area.
 */
using UnityEngine;

public class CStageButton : MonoBehaviour {

	UIPanel myPanel;
	float cellWidth;
	float downScale;
	float pos;
	float dist;
	
	// Use this for initialization
	public void Awake() {
		cellWidth = 960;
		downScale = 0.1f;
		myPanel = GameObject.Find("StageMenu").GetComponent<UIPanel>();

	}
	
	// Update is called once per frame
	void Update () {
		pos = this.transform.localPosition.x - myPanel.clipOffset.x;
		dist = Mathf.Clamp(Mathf.Abs(pos),0, cellWidth );
		// For example, 480 units off-centre gives (960-48)/960 = 0.95, and clamping keeps the
		// smallest scale at 0.9.
		float scale = (cellWidth - (dist * downScale))/cellWidth;
		this.transform.localScale = new Vector3(scale, scale, 1);
	}
}
