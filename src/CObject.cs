using UnityEngine;

/// <summary>
/// Records transform, parent, tag and body settings in Start so init() can put the object back as
/// it was.
/// </summary>
public class CObject : MonoBehaviour {

    // local transform as of Start
    Vector3 position;
    Quaternion rotation;
    Vector3 scale;

    // the body and its type as of Start
    Rigidbody2D body;
    RigidbodyType2D bodyType;

    // the parent as of Start
    Transform parent;

    // the tag as of Start
    string defaultTag;

    // the body's gravity scale as of Start
    float defaultGravityScale;


    // records what init() puts back.
    void Start()
    {
        // local position, rotation and scale
        position = transform.localPosition;
        rotation = transform.localRotation;
        scale = transform.localScale;

        //check the body
        body = GetComponent<Rigidbody2D>();
        // Body settings are only read when a Rigidbody2D exists, and init() checks for it the same
        // way.
        if (body)
        {
            bodyType = body.bodyType;
            defaultGravityScale = body.gravityScale;
        }

        defaultTag = transform.tag;
        parent = transform.parent;
    }

    // puts the object back as it was in Start
    public void init()
    {
        
        if (body)
        {
            // Velocities are cleared before restoring type and gravity so no motion from before
            // the reset carries on.
            body.velocity = Vector2.zero;
            body.angularVelocity = 0f;

            body.bodyType = bodyType;
            body.gravityScale = defaultGravityScale;

        }
        
        transform.tag = defaultTag;
        // The parent is restored before the local values, because local position, rotation and
        // scale are relative to the parent.
        transform.parent = parent;

        transform.localPosition = position;
        transform.localRotation = rotation;
        transform.localScale = scale;

    }

	/////////////////////////여기서부터 이동 경로(통로)에 관한 스크립트 설명입니다.////////////////////////
	public void OnCollisionEnter2D(Collision2D collision)
	{
		//만약 너희들이 충돌한다면?
		if (transform.tag == "BOX" && collision.gameObject.tag == "TRANSPORT" )
		{
			//상자의 Parent를 충돌한 게임오브
			gameObject.transform.parent = collision.gameObject.transform; 
		}

	}


	public void OnCollisionExit2D(Collision2D collision)
	{
		if (transform.tag == "BOX" && collision.gameObject.tag == "TRANSPORT" )
		{
			// Detaching sets the parent to null, not the parent saved in Start. setDefaultParent
			// restores that one.
			gameObject.transform.parent = null; 
		}

	} 


    //change the Rigid-body type to kinematic
    public void ChangeBodyTypeToKinematic()
    {
        if(!body) { return; }
        body.bodyType = RigidbodyType2D.Kinematic;
    }
    //change the Rigid-body type to dynamic
    public void ChangeBodyTypeToDynamic()
    {
        if(!body) { return; }
        body.bodyType = RigidbodyType2D.Dynamic;
    }
    
    // puts back the parent from Start, after a transport or the player held the object.
    public void setDefaultParent()
    {
        transform.parent = parent;
    }


}
