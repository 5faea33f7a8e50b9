// Stand-in for the DynamicLight2D asset's light. Nothing is lit or drawn: while enabled, each frame
// it raises its events for the colliders whose centre comes into or leaves its radius.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DynamicLight2D
{
	public class DynamicLight : MonoBehaviour
	{
		public float radius = 1f;

		public event Action<GameObject, DynamicLight> OnEnterFieldOfView;
		public event Action<GameObject, DynamicLight> OnExitFieldOfView;

		readonly HashSet<Collider2D> seen = new HashSet<Collider2D>();

		void Update()
		{
			Vector3 p = transform.position;
			foreach (Collider2D c in (Collider2D[])FindObjectsOfType(typeof(Collider2D)))
			{
				if (c.gameObject == gameObject || !c.enabled)
					continue;
				Vector3 d = c.bounds.center - p;
				bool inside = new Vector2(d.x, d.y).magnitude <= radius;
				if (inside && seen.Add(c))
					OnEnterFieldOfView?.Invoke(c.gameObject, this);
				else if (!inside && seen.Remove(c))
					OnExitFieldOfView?.Invoke(c.gameObject, this);
			}
		}
	}
}
