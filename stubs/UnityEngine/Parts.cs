// Stand-in for Unity's plain parts: renderers, material, camera, audio, animation, particles and the
// 3D box collider that NGUI buttons carry. Nothing is drawn or heard here; each part keeps the state
// that the game's scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			return floats.TryGetValue(name, out value) ? value : 0f;
		}
	}

	/// <summary>An orthographic camera that fills the screen.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		Matrix4x4 culling;
		bool customCulling;

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		/// <summary>World to camera space: the camera at the origin looking down -z.</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.identity;
				Vector3 p = transform.position;
				m[0, 3] = -p.x;
				m[1, 3] = -p.y;
				m[2, 2] = -1f;
				m[2, 3] = p.z;
				return m;
			}
		}

		public Matrix4x4 cullingMatrix
		{
			get
			{
				if (customCulling)
					return culling;
				float w = orthographicSize * Screen.width / Screen.height;
				return Matrix4x4.Ortho(-w, w, -orthographicSize, orthographicSize, 0.3f, 1000f) * worldToCameraMatrix;
			}
			set
			{
				culling = value;
				customCulling = true;
			}
		}

		public void ResetCullingMatrix()
		{
			customCulling = false;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool mute;
		public bool loop;
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		/// <summary>Stand-in only: the clip that was played last, by Play or PlayOneShot.</summary>
		public AudioClip lastPlayed { get; private set; }

		public void Play()
		{
			isPlaying = true;
			lastPlayed = clip;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			lastPlayed = clip;
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>Stand-in only: the clip that Play started last.</summary>
		public string playing { get; private set; }

		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public int GetInteger(string name)
		{
			int value;
			return ints.TryGetValue(name, out value) ? value : 0;
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}
	}

	/// <summary>Alive for one second of game time after Play.</summary>
	public class ParticleSystem : Component
	{
		float playedAt = float.NegativeInfinity;

		public void Play()
		{
			playedAt = Time.time;
		}

		public bool IsAlive()
		{
			return Time.time - playedAt < 1f;
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
}
