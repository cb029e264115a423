// Stand-in for the Unity engine: only the members that the scripts and their host call. Nothing is
// drawn or heard and no scene file is read: the host builds each scene in code, holds keys and runs
// frames through Engine.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject g = new GameObject(original.name);
			g.transform.position = position;
			return g;
		}

		public static void Destroy(Object obj)
		{
			GameObject.live.Remove(obj as GameObject);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component) target).gameObject;
			g.kept = true;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			live.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return active && live.Contains(this); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T) components.Find(c => c is T);
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public static GameObject Find(string name)
		{
			return live.Find(g => g.active && g.name == name);
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				Engine.call(component, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class Transform : Component
	{
		// No parents here, so the local position is the position.
		public Vector3 position;

		public Vector3 localPosition
		{
			get { return position; }
			set { position = value; }
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		public AudioSource audio
		{
			get { return gameObject.GetComponent<AudioSource>(); }
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// No sound device: records what it would play.
	/// </summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;
		public List<AudioClip> played = new List<AudioClip>();

		public void Play()
		{
			isPlaying = true;
			played.Add(clip);
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			played.Add(oneShot);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>
	/// No controller asset: a trigger enters the state of its name, which lasts a 1 s clip and then
	/// goes back to "Base".
	/// </summary>
	public class Animator : Component
	{
		string state = "Base";
		float time;

		public void SetTrigger(string name)
		{
			state = name;
			time = 0;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = state, normalizedTime = time };
		}

		internal void advance(float seconds)
		{
			time += seconds;
			if (time >= 1)
			{
				state = "Base";
				time = 0;
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime;

		public bool IsName(string name)
		{
			return state == name;
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int seed
		{
			set { random = new System.Random(value); }
		}

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * random.Next(1000001) / 1000000f;
		}
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static bool isPlaying = true;
		public static List<string> openedURLs = new List<string>();

		/// <summary>
		/// Leaves the scene: every GameObject not kept by DontDestroyOnLoad goes, and the kept ones
		/// hear OnLevelWasLoaded with the level's build index. The host then builds the new scene.
		/// </summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			GameObject.live.RemoveAll(g => !g.kept);
			foreach (GameObject g in GameObject.live.ToArray())
			{
				g.SendMessage("OnLevelWasLoaded", System.Array.IndexOf(Engine.scenes, name));
			}
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
		}

		public static void Quit()
		{
			isPlaying = false;
		}
	}

	public class Camera : Component
	{
		public static Camera main = new Camera();

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * 100 + 400, position.y * 100 + 240, position.z);
		}
	}

	/// <summary>
	/// The host's side of the engine: held keys, the build's scene list and the frame loop.
	/// </summary>
	public static class Engine
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static string[] scenes = new string[0];

		/// <summary>
		/// Runs count frames of the given seconds each: Awake on newly active behaviours, then their
		/// Start, then the animators advance, then Update on every behaviour.
		/// </summary>
		public static void frames(int count, float seconds)
		{
			for (int n = 0; n < count; n++)
			{
				Time.unscaledDeltaTime = seconds;
				Time.deltaTime = seconds * Time.timeScale;
				foreach (MonoBehaviour b in behaviours())
				{
					if (!b.awoken)
					{
						b.awoken = true;
						call(b, "Awake", null);
					}
				}
				foreach (MonoBehaviour b in behaviours())
				{
					if (b.awoken && !b.started)
					{
						b.started = true;
						call(b, "Start", null);
					}
				}
				foreach (GameObject g in GameObject.live.ToArray())
				{
					Animator animator = g.GetComponent<Animator>();
					if (animator != null && g.activeInHierarchy)
					{
						animator.advance(Time.deltaTime);
					}
				}
				foreach (MonoBehaviour b in behaviours())
				{
					if (b.started)
					{
						call(b, "Update", null);
					}
				}
			}
		}

		/// <summary>
		/// A fresh engine: no GameObjects, no keys held, time and volume as at start.
		/// </summary>
		public static void reset()
		{
			GameObject.live.Clear();
			keys.Clear();
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Application.loadedLevelName = "";
			Application.isPlaying = true;
			Application.openedURLs.Clear();
		}

		// Each behaviour of a live active GameObject, checked again as it is reached, since a call
		// before it may destroy or hide it.
		static IEnumerable<MonoBehaviour> behaviours()
		{
			foreach (GameObject g in GameObject.live.ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour && g.activeInHierarchy)
					{
						yield return (MonoBehaviour) c;
					}
				}
			}
		}

		internal static void call(object target, string method, object value)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
			{
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}
}
