using UnityEngine;

/// <summary>
/// Records transform, parent, tag and body settings in Start so init() can put the object back as
/// it was.
/// </summary>
public class CObject : MonoBehaviour {

    //the transform will become current position
    Vector3 position;
    Quaternion rotation;
    Vector3 scale;

    // to change the kind of Body , Body have to use asking.
    Rigidbody2D body;
    RigidbodyType2D bodyType;

    //parent is a mount status in screen
    Transform parent;

    //these settings are a power of changing tag again.
    string defaultTag;

    //this feature will give immediately the gift of a gravity setting
    float defaultGravityScale;


    //this method will make normal as an object within class.
    void Start()
    {
        //get the all settings to set SettingObject
        position = transform.localPosition;
        rotation = transform.localRotation;
        scale = transform.localScale;

        //check the body
        body = GetComponent<Rigidbody2D>();
        // Body settings are only read when a Rigidbody2D exists, and init() checks for it the same
        // way.
        if (body)
        {
            //However, It is not need that if there isnt body that make nonsense.
            bodyType = body.bodyType;
            defaultGravityScale = body.gravityScale;
        }

        defaultTag = transform.tag;
        parent = transform.parent;
    }

    //This method will be make Objects do init again
    public void init() //< init() have to operate with using this method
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
    
    //if items is parent in screen, It will be a different situation when the scene changed or when the object die.
    //According to this this method will be solve that all of it.
    public void setDefaultParent()
    {
        transform.parent = parent;
    }


}
