/*
 * Only stores a Y coordinate; this class never reads it.
 */
using UnityEngine;

public class CFixedPosition : MonoBehaviour
{
    public float fFixedPositionY;
}
