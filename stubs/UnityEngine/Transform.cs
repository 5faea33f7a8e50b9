// Stand-in for Unity's Transform: a local position, rotation and scale under a parent. Setting the
// parent keeps the world position, rotation and scale, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// In this stub, points are scaled by the combined lossyScale and then turned by the combined
	/// rotation. Under a non-uniformly scaled parent, a rotated child therefore maps points
	/// differently from Unity, which applies each parent's scale after the child's rotation.
	/// </summary>
	public class Transform : Component
	{
		Vector3 local;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (up != null)
					up.children.Remove(this);
				up = value;
				if (up != null)
					up.children.Add(this);
				Vector3 parentScale = up != null ? up.lossyScale : Vector3.one;
				scale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
				rotation = worldRotation;
				position = worldPosition;
			}
		}

		public Transform root { get { return up != null ? up.root : this; } }

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return up != null ? Vector3.Scale(up.lossyScale, scale) : scale; } }

		public Vector3 position
		{
			get { return up != null ? up.TransformPoint(local) : local; }
			set { local = up != null ? up.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return up != null ? up.rotation * localRot : localRot; }
			set { localRot = up != null ? Quaternion.Inverse(up.rotation) * value : value; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 s = lossyScale;
			Vector3 p = Quaternion.Inverse(rotation) * (point - position);
			return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
		}

		/// <summary>This object's components first, then its children's, depth first.</summary>
		public new T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			collect(found, includeInactive);
			return found.ToArray();
		}

		void collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !gameObject.activeInHierarchy)
				return;
			foreach (Component c in gameObject.components)
				if (c is T t)
					found.Add(t);
			foreach (Transform child in children.ToArray())
				child.collect(found, includeInactive);
		}
	}
}
