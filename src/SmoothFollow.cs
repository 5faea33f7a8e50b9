using UnityEngine;


public class SmoothFollow : MonoBehaviour
{

	//카메라 따라가야 할 타겟
	public GameObject target;
	GameObject player;

	//카메라 이동 한계 좌표
	Vector2 CameraPosition_Min;
	Vector2 CameraPosition_Max;

	GameObject changeTarget;
	bool bChangeTarget = false;

	float fChangeReturnDelay = 0.0f;
	float fChangeReturnTime = 0.0f;
	float fChangeReturnTimer = 0.0f;


	[HideInInspector]
	public	Transform	transform;
	public bool useFixedUpdate = false; // whether to move the camera in FixedUpdate (true) or Update() (false)
	Vector3 _smoothDampVelocity;
	float smoothDampTime = 0.2f;
	Camera cam;



	void Awake()
	{
		cam = GetComponent<Camera> ();
		transform = gameObject.transform;

		Etc.CalculateSize ();

		//우리게임은 반드시 플레이어가 있으므로
		//플레이어
		target = player = GameObject.Find("Player");
	}

	public void init () {
		changeTarget = null;
		fChangeReturnTime = 0.0f;
		fChangeReturnTimer = 0.0f;
		fChangeReturnDelay = 0.0f;
		// Leaves the slower 0.5 follow after a restart until a pan finishes and sets 0.2.
		smoothDampTime = 0.5f;
		bChangeTarget = false;

		//타겟이 아닌 카메라 시점을 이동 했을 경우 재시작시 다시 원래 포스 위치로 옴
		//따라서 타겟또한 초기화 해줘야함
		target = player;
	}

	public void ChangeTargetAndReturn(GameObject _changeTarget, float _returnTime) {

		// Pans are ignored while the player is dead.
		if (player.GetComponent<CPlayer> ().isDie ())
			return;
		
		changeTarget = _changeTarget;
		fChangeReturnTime = _returnTime;
		fChangeReturnTimer = 0.0f;

		fChangeReturnDelay = 0.0f;
		smoothDampTime = 0.5f;


		bChangeTarget = true;
	}

	void Update() {
		if (bChangeTarget) {
			fChangeReturnDelay += Time.deltaTime;

			// The pan starts after 0.15 seconds and holds for _returnTime. Example: 1.5 returns to
			// the player about 1.65 seconds after the call.
			if (fChangeReturnDelay > 0.15f) {
				target = changeTarget;
				fChangeReturnTimer += Time.deltaTime;

				if (fChangeReturnTimer > fChangeReturnTime) {
					target = player;
					bChangeTarget = false;

					smoothDampTime = 0.2f;
				}
			}
		}


	}

	void LateUpdate()
	{
			// useFixedUpdate picks exactly one of LateUpdate or FixedUpdate to move the camera.
			if (!useFixedUpdate)
			{
			updateCameraPosition();
			}
	}

    void OnPreCull()
    {
        // Culling uses a fixed 5 by 5 box, ±2.5 around the camera with depth -10 to 10, whatever
        // the camera's size.
        cam.cullingMatrix = Matrix4x4.Ortho(
               -2.5f, 2.5f,  // left , right
               -2.5f, 2.5f,  // bottom , top
               -10f, 10f // near plane, far plane
           ) * cam.worldToCameraMatrix;
    }

    void OnDisable()
    {
        // Restores normal culling so the custom matrix does not outlive this component.
        GetComponent<Camera>().ResetCullingMatrix();
    }

    void FixedUpdate()
	{
			if (useFixedUpdate)
			{
			updateCameraPosition();
			}
	}
	void updateCameraPosition() {

		//타겟 위치로 이동
		Vector3 position = target.transform.position;
		// z is forced to 0, so the camera also eases toward z 0.
		position.z = 0;
		transform.position = Vector3.SmoothDamp(transform.position, position, ref _smoothDampVelocity, smoothDampTime);


		//카메라 영역 제한
		limitCamPosition ();
	}

	void limitCamPosition() {
	}
}
