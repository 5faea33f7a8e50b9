/*
 * Controls a Water2D surface linked to a CMoveObject. When bNeedInit is set, init puts damping and
 * springConstant at 1.0. onTrigger restores the damping read in Start, sets springConstant to 0.02
 * and starts the move. countUP calls isMoveOn from the third call after init onward.
 */
using UnityEngine;

public class CWater : MonoBehaviour {

	CMoveObject obj;

	public bool bNeedInit = true;

	 float default_Spring_Damping;

	[HideInInspector]
	public int iCount;

	public void Awake() {
		obj = GetComponent<CMoveObject> ();
	}
	// Use this for initialization
	public void Start () {
		default_Spring_Damping = GetComponent<Water2DTool.Water2D_Simulation> ().damping;
	}

	public void init() {
		//플레이어위치와 재시작시 위치가 틀리기 때문에 초기화 해줌
		if (bNeedInit) {
			GetComponent<Water2DTool.Water2D_Simulation> ().damping = 1.0f;
			GetComponent<Water2DTool.Water2D_Simulation> ().springConstant = 1.0f;
		}
		iCount = 0;
	}

	public void onTrigger() {
		if (obj)
			obj.bMove = true;
		GetComponent<Water2DTool.Water2D_Simulation> ().damping = default_Spring_Damping;
		GetComponent<Water2DTool.Water2D_Simulation> ().springConstant = 0.02f;

	}

	public void ChangePositionToReturnPosition() {
		obj.changeTarget2Retrun ();
	}

	public void countUP() {
		++iCount;

		if (iCount >= 3)
			obj.isMoveOn ();
	}


	public void offTrigger() {
	}
}
