// Stand-in for Unity's player loop, Time, Input, Screen, Application and Debug. Unity cannot run
// here: the host (example/) calls Engine.RunFrame to run one frame and sets the input through the
// stand-in-only members marked below.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>Stand-in only: the player loop that the host drives.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static int frameCount;
		static float fixedAccumulator;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Runs one frame of the given real length, in Unity's order.</summary>
		public static void RunFrame(float seconds)
		{
			SceneManager.loadPending();
			Input.beginFrame();
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			awakePending();
			foreach (MonoBehaviour b in running().ToArray())
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					send(b, "Start");
				}

			float frameDelta = Time.deltaTime;
			fixedAccumulator += frameDelta;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				sendAll("FixedUpdate");
				Physics2D.step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			sendAll("Update");
			resumeCoroutines(false);
			sendAll("LateUpdate");
			foreach (MonoBehaviour b in running().Where(b => b.enabled && b.GetComponent<Camera>() != null).ToArray())
				send(b, "OnPreCull");
			resumeCoroutines(true);
			destroyPending();
		}

		/// <summary>Sends a message, such as OnApplicationPause, to every running behaviour.</summary>
		public static void SendToAll(string message, object value = null)
		{
			foreach (MonoBehaviour b in running().ToArray())
				if (b.awoken && b.enabled)
					send(b, message, value);
		}

		/// <summary>Destroys every object, the kept ones too, and puts time and input back.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray())
				destroyNow(o);
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			fixedAccumulator = 0f;
			Input.clear();
			Physics2D.contacts.Clear();
		}

		static IEnumerable<MonoBehaviour> running()
		{
			return components.OfType<MonoBehaviour>().Where(b => !b.destroyed && b.gameObject.activeInHierarchy);
		}

		/// <summary>Awake, in creation order, for new behaviours on active objects.</summary>
		internal static void awakePending()
		{
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour b && !b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.awoken = true;
					send(b, "Awake");
				}
		}

		static void sendAll(string message)
		{
			foreach (MonoBehaviour b in running().ToArray())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
					send(b, message);
		}

		static void resumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					co.done = true;
				else if (endOfFrame == co.waiting is WaitForEndOfFrame && co.resumeFrame <= frameCount && Time.time >= co.resumeTime - 1e-6f)
					co.step();
			}
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>Calls the method of that name, public or private, if the behaviour has one.</summary>
		internal static void send(MonoBehaviour b, string name, object value = null)
		{
			MethodInfo m;
			Type type = b.GetType();
			if (!methods.TryGetValue((type, name), out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null)
				return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception in " + type.Name + "." + name + ": " + e.InnerException);
			}
		}

		/// <summary>OnDisable for a running behaviour; deactivating its object also stops its coroutines.</summary>
		internal static void disable(Behaviour b, bool deactivated)
		{
			if (b is MonoBehaviour mb && mb.awoken)
			{
				send(mb, "OnDisable");
				if (deactivated)
					foreach (Coroutine co in coroutines)
						if (co.owner == mb)
							co.done = true;
			}
		}

		static void destroyPending()
		{
			foreach (Object o in pendingDestroy.ToArray())
				destroyNow(o);
			pendingDestroy.Clear();
		}

		internal static void destroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is Component c)
			{
				if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
					disable(b, true);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				return;
			}
			var go = (GameObject)o;
			if (go.activeInHierarchy)
				go.SetActive(false);
			foreach (Transform child in go.transform.children.ToArray())
				destroyNow(child.gameObject);
			foreach (Component part in go.components.ToArray())
			{
				part.destroyed = true;
				components.Remove(part);
			}
			go.destroyed = true;
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum KeyCode
	{
		None, Space, Escape, E, LeftArrow, RightArrow
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>(),
			next = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();
		static readonly List<Touch> nextTouches = new List<Touch>();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !wasHeld.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && wasHeld.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>Stand-in only: holds or releases a key from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				next.Add(key);
			else
				next.Remove(key);
		}

		/// <summary>Stand-in only: the key is down for the next frame alone.</summary>
		public static void TapKey(KeyCode key)
		{
			next.Add(key);
			tapped.Add(key);
		}

		/// <summary>Stand-in only: a finger begins, moves or ends (in screen points) for the next frame;
		/// a begun or moved finger then stays still until it moves or ends.</summary>
		public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			nextTouches.RemoveAll(t => t.fingerId == fingerId);
			nextTouches.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
		}

		internal static void beginFrame()
		{
			wasHeld.Clear();
			wasHeld.UnionWith(held);
			held.Clear();
			held.UnionWith(next);
			next.ExceptWith(tapped);
			tapped.Clear();
			touches.Clear();
			touches.AddRange(nextTouches);
			nextTouches.Clear();
			foreach (Touch t in touches)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
					nextTouches.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary });
		}

		internal static void clear()
		{
			held.Clear();
			wasHeld.Clear();
			next.Clear();
			tapped.Clear();
			touches.Clear();
			nextTouches.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		/// <summary>Raised after OnApplicationQuit has gone out; the host ends on it.</summary>
		public static event Action quitting;

		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit");
			quitting?.Invoke();
		}

		/// <summary>There is no browser here: the address is printed.</summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("open url: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
