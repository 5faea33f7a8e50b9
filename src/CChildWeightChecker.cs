using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CChildWeightChecker : MonoBehaviour
{

    public float fChildWeight;
    public float MaxChild = 5.0f;


    private int iCheckCount;
    private float fWeight;
    private List<Collider2D> counted = new List<Collider2D>();


    /// <summary>
    /// iCheckCount starts one gather per frame; each collider counts once a frame, however many
    /// physics steps the frame runs.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (counted.Contains(collision))
            return;
        counted.Add(collision);
        if (iCheckCount == 0)
            StartCoroutine(TriggerCount());
        iCheckCount++;

        fWeight += collision.GetComponent<Rigidbody2D>().mass;

    }
    /// <summary>
    /// When the last object leaves no stay comes, so an exit publishes the frame's sum too.
    /// </summary>
    public void OnTriggerExit2D(Collider2D collision)
    {
        if (iCheckCount++ == 0)
            StartCoroutine(TriggerCount());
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
        counted.Clear();
    }

    public bool isLift()
    {
        return fChildWeight < MaxChild;
    }
}
