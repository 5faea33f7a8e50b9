using UnityEngine;

/// <summary>
/// Restored like a door: init() puts back its active state, local position and rotation from Awake.
/// </summary>
public class CBlinkObject : CDoor {
}
