/*
 * Moves and spins an object each frame in local space, shuttling it between two points and turning
 * it around z. Awake records the starting flags, position, angle and speed, and init() puts them
 * back. Update runs processMove, then processRotation. Movement steps toward target by speed times
 * deltaTime and, when repeating, swaps target between destination and returnPosition on arrival.
 * Objects tagged ELEVATOR start at zero speed and speed up or slow down by their distance to the
 * target.
 */
using UnityEngine;

public class CMoveObject : MonoBehaviour
{
    public bool bMove;
    public bool isRepeatMoving = true;			//제자리로 돌아오기
    public float fMoveSpeed = 1.0f;
    public Vector3 destination;
    public Vector3 returnPosition;

    public bool bRotation;
    public float fRotationSpeed = 1.0f;
    public float fRotationLimit;

    public bool bRight = true;

    bool initMove = false;
    bool initRotation = false;
    bool initbRight = false;

	float defaultMoveSpeed;

    Vector3 initPosition;
    Vector3 target;
    Vector3 initAngle;

    bool isElevator = false;			//오브젝트의 태그가 ELEVATOR인지 판단합니다

    private void Awake()
    {
        initMove = bMove;
        initRotation = bRotation;
        initbRight = bRight;

        initPosition = transform.localPosition;
        // Pins destination to the start z, so the moves stay in the object's starting plane.
        destination.z = transform.localPosition.z;

        target = destination;

        // Zero or negative speeds fall back to 1.
        if( fMoveSpeed < 0.001f )
        {
            fMoveSpeed = 1.0f;
        }

        initAngle = transform.localEulerAngles;

        if( fRotationSpeed < 0.001f )
        {
            fRotationSpeed = 1.0f;
        }

		// Taken before the elevator zeroing below, so init() restores this value, not 0.
		defaultMoveSpeed = fMoveSpeed;				//엘레베이터가 디폴트 스피드를 가지게끔 합니다...

		//오브젝트가 엘레베이터일 시, 엘레베이터를 가속처럼 보이게하는 로직
		if ( tag == "ELEVATOR" ) { 
			isElevator = true;
			fMoveSpeed = 0.0f;
		}
    }

    public void init()
    {
        bMove = initMove;
        bRotation = initRotation;
        bRight = initbRight;

        transform.localPosition = initPosition;
        transform.localEulerAngles = initAngle;
        target = destination;

		fMoveSpeed = defaultMoveSpeed;
    }

    void Update()
    {

        processMove();
        processRotation();
    }


    void processMove()
    {
        //move가 false면 return
        if ( !bMove )
        {
            return;
        }

		//원본 이동속도
		float moveSpeed = fMoveSpeed * Time.deltaTime;


		//이동속도 가속처리(이동속도 수정은 멤버변수 fMoveSpeed를 수정하는 방식으로 이뤄짐)
		if ( isElevator )
		{
			// The step above already used the old speed, so this change only shows next frame. Far
			// from target's y, speed rises 2.5 per second to a cap of 1 (from 0, in 0.4 s). Within
			// 0.5 units it falls 1.2 per second to a floor of 0.2.
			var diff = Mathf.Abs(getDir ().y);

			//diff가 0.5이하면 감속
			if( diff < 0.5f )
			{
				fMoveSpeed -= Time.deltaTime * 1.2f;
				if( fMoveSpeed < 0.2f )
				{
					fMoveSpeed = 0.2f;
				}
			}
			else	
			{
				
				fMoveSpeed += 2.5f * Time.deltaTime;
				if( fMoveSpeed > 1 )
				{
					fMoveSpeed = 1;
				}

			}

		}
		

        //target으로 이동
		transform.localPosition = Vector3.MoveTowards( transform.localPosition, target, moveSpeed  );


        //목적지 도착
        if (isRepeatMoving && transform.localPosition == target)
        {
			//목적지를 바꿈
			switchTarget();
		}
    }
	
	/*순찰 움직이.*/
	public void changeTarget2Retrun(){
		target = returnPosition;
	 }
	public void changeTarget2Des(){
		target = destination;
	}
	
	public void switchTarget(){
		// Only an exact match with returnPosition picks destination. Any other target, including
		// the starting one, picks returnPosition.
		if (target == returnPosition) {
			target = destination;
		} else {
			target = returnPosition;
		}
	}
	
	
	public bool isArrivalDes(){
		return transform.localPosition == target;
	}
	
    void processRotation()
    {
        //rotation잠겨있으면 return
        if ( !bRotation )
        {
            return;
        }
		
		
		//우회전
        if ( bRight )
        {	
			// Euler z lies in [0,360), so turning right wraps below 360. With a limit of 30,
			// turning stops once z drops under 330. A limit of 0 means no bound.
			if (fRotationLimit > 0.0f) {
				if (transform.localEulerAngles.z > 0.0f) {
					if(transform.localEulerAngles.z <360.0f-fRotationLimit  ) 
					{
						return; 
					}
				}
			}
			
            transform.localEulerAngles -= new Vector3( 0.0f, 0.0f, fRotationSpeed * Time.deltaTime * 100.0f );
        }
		//좌회전
        else
        {
			if (fRotationLimit > 0.0f) {
				if (transform.localEulerAngles.z > 0.0f) {
				Debug.Log("asdasd");
					// With a limit of 30, turning left stops once z passes 30.
					if(transform.localEulerAngles.z > fRotationLimit )
					{
						return;
					}
				}
			}
			
			transform.localEulerAngles += new Vector3( 0.0f, 0.0f, fRotationSpeed * Time.deltaTime * 100.0f );
			
        }


    }

    public Vector2 getInitPosition()
    {
        return initPosition;
    }

    public void isMoveOn()
    {
        bMove = true;
    }

    public void isMoveStop()
    {
        bMove = false;
    }

    public void isRotationOn()
    {
        bRotation = true;
    }

    public void isRotationStop()
    {
        bRotation = false;
    }
	
	//목적지2와 현재 위치의 벡터차를 구함
    public Vector2 getDir()
    {
		// The Vector2 result drops the z difference.
		return (target - transform.localPosition);
    }



    public void setMoveSpeed_1()
    {
        fMoveSpeed = 1.0f;
    }

    public void setMoveSpeed_025()
    {
        fMoveSpeed = 0.25f;
    }

    public void setMoveSpeed_005()
    {
        fMoveSpeed = 0.05f;

    }

}
