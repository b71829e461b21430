// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI and UnityEngine.SceneManagement): only the
// members the game's scripts call, and Loop, the player loop that a console host runs. Nothing is
// rendered; a frame is 1/60 s of real time, times Time.timeScale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static implicit operator bool (Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static Object FindObjectOfType (Type type)
		{
			return Loop.Active ().SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
		}

		/// <summary>
		/// As in Unity, the object and its children leave the scene at the end of the frame.
		/// </summary>
		public static void Destroy (GameObject obj)
		{
			Loop.destroying.Add (obj);
		}

		internal bool destroyed;
	}

	public class Component : Object
	{
		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public Transform transform { get { return gameObject.transform; } }
		public GameObject gameObject;
	}

	public class GameObject : Object
	{
		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Loop.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		/// <summary>
		/// Finds only objects of the loaded scene that are active in hierarchy.
		/// </summary>
		public static GameObject Find (string name)
		{
			return Loop.Active ().FirstOrDefault (g => g.name == name);
		}

		public static GameObject FindWithTag (string tag)
		{
			return Loop.Active ().FirstOrDefault (g => g.tag == tag);
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public string name, tag;
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component> ();
	}

	public class Transform : Component
	{
		public Transform FindChild (string name)
		{
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Vector3 k = axis.normalized, v = position - point;
			float r = angle * MathF.PI / 180, cos = MathF.Cos (r), sin = MathF.Sin (r);
			Vector3 cross = new Vector3 (k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * cos + cross * sin + k * ((k.x * v.x + k.y * v.y + k.z * v.z) * (1 - cos));
			// Exact for a turn about one world axis, the only kind the scripts make.
			rotation.eulerAngles = rotation.eulerAngles + k * angle;
		}

		public void LookAt (Vector3 point)
		{
			Vector3 d = point - position;
			if (d.magnitude > 0)
			{
				rotation.eulerAngles = new Vector3 (-MathF.Asin (d.y / d.magnitude) * 180 / MathF.PI, MathF.Atan2 (d.x, d.z) * 180 / MathF.PI, 0);
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform = value;
				value.children.Add (this);
			}
		}

		public Vector3 position;
		public Quaternion rotation;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
	}

	public struct Vector3
	{
		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public float magnitude { get { return MathF.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : this; } }
		public float x, y, z;
	}

	/// <summary>
	/// A rotation kept as its Euler angles in degrees.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Runs the named method of this script at once up to its first yield; the loop runs the rest.
		/// </summary>
		public void StartCoroutine (string methodName)
		{
			Loop.Resume (new Loop.Routine { owner = this, name = methodName, steps = (IEnumerator)Call (methodName) });
		}

		public void StopCoroutine (string methodName)
		{
			Loop.routines.RemoveAll (r => r.owner == this && r.name == methodName);
		}

		public static void print (object message)
		{
			Console.WriteLine (message);
		}

		internal object Call (string method)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal bool awoken, started;
	}

	public class WaitForSeconds
	{
		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}

		internal float seconds;
	}

	public static class Time
	{
		public static float timeScale = 1;
		internal static double time;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Application
	{
		public static void OpenURL (string url)
		{
			Console.WriteLine ("open " + url);
		}

		public static void Quit ()
		{
			Loop.quit = true;
		}
	}

	/// <summary>
	/// Kept as key=value lines in a text file, so that they are still there on the next start.
	/// </summary>
	public static class PlayerPrefs
	{
		static PlayerPrefs ()
		{
			Load ("prefs.txt");
		}

		/// <summary>
		/// For the host and tests: the file the values are read from and saved to.
		/// </summary>
		public static void Load (string path)
		{
			file = path;
			values = File.Exists (path) ? File.ReadLines (path).Select (l => l.Split ('=', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return values.TryGetValue (key, out string v) ? int.Parse (v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0)
		{
			return values.TryGetValue (key, out string v) ? float.Parse (v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}

		public static void SetFloat (string key, float value)
		{
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}

		static void Set (string key, string value)
		{
			values [key] = value;
			File.WriteAllLines (file, values.Select (p => p.Key + "=" + p.Value));
		}

		static string file;
		static Dictionary<string, string> values;
	}

	/// <summary>
	/// Not a Unity class: the engine's player loop, which the host runs frame by frame.
	/// </summary>
	public static class Loop
	{
		/// <summary>
		/// SceneManager.LoadScene (scene) makes the scene's objects with build.
		/// </summary>
		public static void Register (string scene, Action build)
		{
			scenes [scene] = build;
		}

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds * 60) && !quit; i++)
			{
				Frame ();
			}
		}

		public static void Frame ()
		{
			frame++;
			Wake ();
			double step = Time.timeScale / 60.0;
			Time.time += step;
			foreach (MonoBehaviour b in Behaviours ())
			{
				b.Call ("Update");
			}
			foreach (Routine r in routines.ToList ())
			{
				if (!r.owner.gameObject.activeInHierarchy)
				{
					routines.Remove (r);
				}
				else if (routines.Contains (r) && r.frame < frame && r.at <= Time.time + 1e-9)
				{
					Resume (r);
				}
			}
			foreach (Rigidbody body in Active ().Select (g => g.GetComponent<Rigidbody> ()).Where (b => b != null))
			{
				body.transform.position = body.transform.position + body.velocity * (float)step;
			}
			destroying.ForEach (Remove);
			destroying.Clear ();
			if (loading != null)
			{
				objects.Clear ();
				routines.Clear ();
				scene = loading;
				loading = null;
				scenes [scene] ();
				Wake ();
			}
		}

		/// <summary>
		/// Awake runs once for each script whose object is active, also when an Awake activates more;
		/// then Start, before the script's first Update.
		/// </summary>
		static void Wake ()
		{
			List<MonoBehaviour> waking;
			while ((waking = Behaviours ().Where (b => !b.awoken).ToList ()).Count > 0)
			{
				foreach (MonoBehaviour b in waking)
				{
					b.awoken = true;
					b.Call ("Awake");
				}
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started))
			{
				b.started = true;
				b.Call ("Start");
			}
		}

		internal static void Resume (Routine r)
		{
			if (!r.steps.MoveNext ())
			{
				routines.Remove (r);
				return;
			}
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.at = Time.time + (wait == null ? 0 : wait.seconds);
			r.frame = frame;
			if (!routines.Contains (r))
			{
				routines.Add (r);
			}
		}

		static void Remove (GameObject g)
		{
			g.destroyed = true;
			objects.Remove (g);
			g.transform.children.ForEach (c => Remove (c.gameObject));
		}

		/// <summary>
		/// The loaded scene's objects that are active in hierarchy.
		/// </summary>
		public static IEnumerable<GameObject> Active ()
		{
			return objects.ToList ().Where (g => g.activeInHierarchy);
		}

		static IEnumerable<MonoBehaviour> Behaviours ()
		{
			return Active ().SelectMany (g => g.components.OfType<MonoBehaviour> ());
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public double at;
			public int frame;
		}

		public static string scene;
		public static bool quit;
		public static List<GameObject> objects = new List<GameObject> ();
		internal static string loading;
		internal static int frame;
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static List<GameObject> destroying = new List<GameObject> ();
	}
}

namespace UnityEngine.UI
{
	public class Slider : Component
	{
		public float value;
	}

	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// As in Unity, the scene changes at the end of the frame; static fields outlive it.
		/// </summary>
		public static void LoadScene (string sceneName)
		{
			if (!Loop.scenes.ContainsKey (sceneName))
			{
				throw new ArgumentException ("no scene is registered as " + sceneName);
			}
			Loop.loading = sceneName;
		}
	}
}
