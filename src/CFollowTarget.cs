/*
 * Copies the target's x and y each frame and each physics step, always setting z to zero.
 */
using UnityEngine;

public class CFollowTarget : MonoBehaviour
{
    public GameObject target;

    void Awake()
    {

    }

    void Update()
    {
        // Skips the move when target is unset or destroyed.
        if (target)
            transform.position = new Vector3(target.transform.position.x, target.transform.position.y, 0);
    }

    void FixedUpdate()
    {
        if (target)
            transform.position = new Vector3(target.transform.position.x, target.transform.position.y, 0);
    }


}
