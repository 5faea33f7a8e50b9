// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, coroutines and the inspector attributes). Unity cannot run here; this keeps only
// the members that the game's scripts and the example call, with Unity's null rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the engine's objects in memory: each new GameObject and component joins Engine's
	/// lists, where the player loop finds them, and a destroyed object compares equal to null as in
	/// Unity.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>Destroys the object, a component or a GameObject, at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj && !Engine.pendingDestroy.Contains(obj))
				Engine.pendingDestroy.Add(obj);
		}

		/// <summary>Copies a GameObject with its children and its components' fields; references
		/// inside the copied hierarchy point at the copies.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = cloneTree(source, null, map);
			foreach (var pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				if (pair.Key is Behaviour b)
					((Behaviour)pair.Value).enabled = b.enabled;
				// Every field except readonly ones is copied, private fields included, whereas
				// Unity copies only serialized fields.
				for (Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly)
							continue;
						object value = f.GetValue(pair.Key);
						Object mapped;
						if (value is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
							value = mapped;
						f.SetValue(pair.Value, value);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is GameObject ? copy : map[original];
		}

		static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform))
					map[c] = copy.GetComponent(c.GetType()) ?? copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children.ToArray())
				cloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>Every live component of the type on an active object; the array's runtime type is
		/// the type's array.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// The root is marked even when the target is a child; Unity applies this only to root
			// objects.
			go.transform.root.gameObject.dontDestroy = true;
		}

		static bool isNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (isNull(a) || isNull(b))
				return isNull(a) && isNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !isNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && isNull(this);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroy;
		bool active = true;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Deactivating sends OnDisable to the behaviours that were running below it and
		/// stops their coroutines.</summary>
		public void SetActive(bool value)
		{
			if (value == active)
				return;
			var running = value ? new List<Behaviour>() : transform.GetComponentsInChildren<Behaviour>(false).Where(b => b.enabled).ToList();
			// Activating sends no OnEnable here, unlike Unity.
			active = value;
			foreach (Behaviour b in running)
				Engine.disable(b, true);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the component and, first, the ones its [RequireComponent] attributes ask for.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in r.types)
					if (GetComponent(need) == null)
						AddComponent(need);
			// Unity calls Awake at once when a component is added to an active object, Instantiate
			// included; here Awake waits for the player loop's awakePending.
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			return c;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return transform.GetComponentsInChildren<T>(includeInactive);
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>Calls the method of that name on every behaviour of this object, as an animation
		/// event or a message does.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				Engine.send(b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return transform.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, started;

		/// <summary>Disabling a running behaviour sends OnDisable.</summary>
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				// Enabling sends no OnEnable here, unlike Unity.
				on = value;
				if (!value && gameObject.activeInHierarchy)
					Engine.disable(this, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine up to its first yield now; the player loop resumes it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			co.step();
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines)
				if (co.owner == this)
					co.done = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waiting;
		internal float resumeTime;
		internal int resumeFrame;

		internal void step()
		{
			if (done || !routine.MoveNext())
			{
				done = true;
				return;
			}
			waiting = routine.Current;
			var wait = waiting as WaitForSeconds;
			resumeTime = wait != null ? Time.time + wait.seconds : 0f;
			// Any other yielded value resumes on the next frame, so a yielded nested coroutine is
			// not waited for as it is in Unity.
			resumeFrame = waiting is WaitForEndOfFrame ? Engine.frameCount : Engine.frameCount + 1;
		}
	}

	/// <summary>Waits the given seconds of scaled time.</summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] types;

		public RequireComponent(params Type[] types)
		{
			this.types = types;
		}
	}
}
