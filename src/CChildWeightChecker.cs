using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CChildWeightChecker : MonoBehaviour
{

    public float fChildWeight;
    public float MaxChild = 5.0f;


    private int iCheckCount;
    private float fWeight;


    /// <summary>
    /// iCheckCount starts one gather per frame.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (iCheckCount == 0)
            StartCoroutine(TriggerCount());
        iCheckCount++;

        Rigidbody2D RIGID = collision.GetComponent<Rigidbody2D>();
        fWeight += RIGID.mass;

    }
    /// <summary>
    /// Sums are collected during the frame's trigger callbacks and published once at frame end, so
    /// fChildWeight holds a full frame's total.
    /// </summary>
    IEnumerator TriggerCount()
    {
        yield return new WaitForEndOfFrame();
        fChildWeight = fWeight;
        fWeight = 0;
        iCheckCount = 0;
    }

    public bool isLift()
    {
        return fChildWeight < MaxChild ? true : false;
    }
}
