// Stand-in for the Unity engine (UnityEngine): only the types and members the scripts call, doing
// the plain work, with no physics simulation, rendering or sound device. The host's part, beyond
// Unity's members: Application.scenes (scene builders by name), Application.RunFrame,
// Application.quitRequested, Input.Press, Input.axes and Input.buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		/// <summary>
		/// Takes effect at once and leaves child objects in GameObject.all. Unity defers
		/// destruction to the end of the frame and destroys children with their parent.
		/// </summary>
		public static void Destroy (Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) {
				GameObject.all.Remove (go);
				foreach (Component c in go.components)
					c.destroyed = true;
			} else if (obj is Component) {
				((Component)obj).gameObject.components.Remove ((Component)obj);
			}
			obj.destroyed = true;
		}

		/// <summary>
		/// Components of active objects, and the active objects themselves, of type T.
		/// </summary>
		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return GameObject.all.Where (go => go.activeInHierarchy).SelectMany (go => go.components.Prepend<Object> (go)).OfType<T> ().ToArray ();
		}

		/// <summary>
		/// Only this conversion sees destruction. == is not overloaded, so a destroyed object still
		/// compares unequal to null, unlike Unity.
		/// </summary>
		public static implicit operator bool (Object obj)
		{
			return obj != null && !obj.destroyed;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			all.Add (this);
			transform = AddComponent<Transform> ();
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public void SetActive (bool value)
		{
			// Only sets the flag; Unity also calls OnEnable or OnDisable and, on first activation,
			// Awake.
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		/// <summary>
		/// Awake runs at once, except while a scene is being built: then it runs when the scene is whole.
		/// </summary>
		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			if (!Application.isLoadingLevel && c is MonoBehaviour)
				((MonoBehaviour)c).Send ("Awake");
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () where T : Component
		{
			return components.OfType<T> ().ToArray ();
		}

		public static GameObject Find (string name)
		{
			// Matches the exact name only; Unity's Find also takes a path with slashes.
			return all.FirstOrDefault (go => go.name == name && go.activeInHierarchy);
		}

		/// <summary>
		/// A name that no script has is skipped silently, where Unity by default logs an error that
		/// the message has no receiver.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour> ())
				script.Send (methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>
		/// Read-only here; Unity's Component.tag can also be set.
		/// </summary>
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public override string ToString ()
		{
			return GetType ().Name;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
		}

		static readonly List<Routine> routines = new List<Routine> ();
		internal bool started;

		public static void print (object message)
		{
			Console.WriteLine (message);
		}

		/// <summary>
		/// Returns nothing, and the routine keeps running when its object is deactivated. Unity
		/// returns a Coroutine and stops the routines of deactivated objects.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			Step (new Routine { owner = this, steps = routine });
		}

		static void Step (Routine routine)
		{
			try {
				if (!routine.steps.MoveNext ())
					return;
			} catch (Exception e) {
				Report (e);
				return;
			}
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.until = Time.time + (wait == null ? 0 : wait.seconds);
			routines.Add (routine);
		}

		/// <summary>
		/// Resumes each coroutine whose wait has passed in scaled time; those of destroyed scripts end.
		/// </summary>
		internal static void ResumeCoroutines ()
		{
			foreach (Routine routine in routines.ToArray ()) {
				if (routine.owner && Time.time < routine.until)
					continue;
				routines.Remove (routine);
				if (routine.owner)
					Step (routine);
			}
		}

		/// <summary>
		/// Calls the method of that exact name, private ones included, if the script has it; what it
		/// throws is printed, as Unity logs it, and the frame goes on.
		/// </summary>
		internal void Send (string method, object value = null)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			try {
				m.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
			}
		}

		static void Report (Exception e)
		{
			Console.WriteLine (e.GetType ().Name + ": " + e.Message);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MissingReferenceException : Exception
	{
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum RuntimePlatform
	{
		Android = 11
	}

	public static class Application
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<string> levels = new List<string> ();
		static string pending;
		public static bool quitRequested;
		/// <summary>
		/// Fixed at Android; Unity reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get; private set; }
		public static bool isLoadingLevel { get; private set; }

		public static void LoadLevel (string name)
		{
			if (name == null || !scenes.ContainsKey (name))
				Console.WriteLine ("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else
				pending = name;
		}

		public static void LoadLevel (int index)
		{
			LoadLevel (index >= 0 && index < levels.Count ? levels [index] : null);
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("open URL: " + url);
		}

		public static void Quit ()
		{
			Console.WriteLine ("quit");
			quitRequested = true;
		}

		/// <summary>
		/// One frame: Start for new scripts, FixedUpdate and Update for enabled scripts on active
		/// objects, coroutines, then a requested scene load, whose scripts get Awake and Start before
		/// the host's next tap.
		/// </summary>
		public static void RunFrame ()
		{
			// Frames are a fixed 1/60 s and FixedUpdate runs once a frame. Unity measures real
			// frame time and runs FixedUpdate on its own fixed step.
			Time.time += Time.deltaTime;
			Time.unscaledTime += 1f / 60;
			StartNewScripts ();
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour> ())
					if (script && script.enabled && script.started)
						script.Send (message);
			MonoBehaviour.ResumeCoroutines ();
			Input.keys.Clear ();
			if (pending == null)
				return;
			string name = pending;
			pending = null;
			foreach (GameObject go in GameObject.all.ToArray ())
				Object.Destroy (go);
			if (!levels.Contains (name))
				levels.Add (name);
			loadedLevelName = name;
			loadedLevel = levels.IndexOf (name);
			Console.WriteLine ("scene: " + name);
			isLoadingLevel = true;
			scenes [name] ();
			isLoadingLevel = false;
			foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour> ())
				script.Send ("Awake");
			StartNewScripts ();
		}

		static void StartNewScripts ()
		{
			foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour> ()) {
				if (script && script.enabled && !script.started) {
					script.started = true;
					script.Send ("Start");
				}
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float deltaTime { get { return timeScale / 60; } }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static readonly HashSet<string> buttons = new HashSet<string> ();

		/// <summary>
		/// The key counts as pressed during the next frame.
		/// </summary>
		public static void Press (KeyCode key)
		{
			keys.Add (key);
		}

		public static bool GetKey (KeyCode key)
		{
			// True only in the frame after Press, since keys are cleared each frame; Unity's
			// GetKey stays true while a key is held.
			return keys.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return keys.Contains (key);
		}

		public static float GetAxis (string axisName)
		{
			float value;
			axes.TryGetValue (axisName, out value);
			return value;
		}

		public static bool GetButton (string buttonName)
		{
			return buttons.Contains (buttonName);
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the working folder, key=value a line, so settings outlast a run.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, int> ();
					foreach (string line in File.Exists (file) ? File.ReadAllLines (file) : new string[0]) {
						int i = line.LastIndexOf ('=');
						prefs [line.Substring (0, i)] = int.Parse (line.Substring (i + 1));
					}
				}
				return prefs;
			}
		}

		public static bool HasKey (string key)
		{
			return Prefs.ContainsKey (key);
		}

		public static int GetInt (string key)
		{
			int value;
			Prefs.TryGetValue (key, out value);
			return value;
		}

		public static void SetInt (string key, int value)
		{
			Prefs [key] = value;
			// Writes the file on each SetInt, where Unity writes PlayerPrefs to disk on Save or at
			// quit.
			File.WriteAllLines (file, Prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll ()
		{
			Prefs.Clear ();
			File.Delete (file);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt (Dot (this, this)); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }

		public static float Dot (Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public void Set (float x, float y, float z)
		{
			this = new Vector3 (x, y, z);
		}

		/// <summary>
		/// A critically damped spring towards target that takes about smoothTime to arrive and never
		/// overshoots it.
		/// </summary>
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			float dt = Time.deltaTime;
			float omega = 2 / Math.Max (0.0001f, smoothTime);
			float k = omega * dt;
			float decay = 1 / (1 + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + omega * change) * dt;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			Vector3 output = target + (change + temp) * decay;
			if (Dot (target - current, output - target) > 0) {
				output = target;
				currentVelocity = zero;
			}
			return output;
		}

		public override string ToString ()
		{
			return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		/// <summary>
		/// Turns z degrees about z, then x about x, then y about y, as Unity does.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return Turn (y, 0, 1, 0) * Turn (x, 1, 0, 0) * Turn (z, 0, 0, 1);
		}

		static Quaternion Turn (float degrees, float axisX, float axisY, float axisZ)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (axisX * s, axisY * s, axisZ * s, (float)Math.Cos (half));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 cross = new Vector3 (u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
			return 2 * Vector3.Dot (u, v) * u + (q.w * q.w - Vector3.Dot (u, u)) * v + 2 * q.w * cross;
		}
	}

	public static class Mathf
	{
		public static float Round (float f)
		{
			return (float)Math.Round (f);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain world-space field: moving a parent moves none of its children, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public Transform root { get { return parent == null ? this : parent.root; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// The rotation as Euler angles in degrees, 0 to 360, in the order Quaternion.Euler takes them.
		/// </summary>
		public Vector3 localEulerAngles {
			get {
				Quaternion q = rotation;
				double x = Math.Asin (Math.Max (-1, Math.Min (1, 2 * (q.w * q.x - q.y * q.z))));
				double y = Math.Atan2 (2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y));
				double z = Math.Atan2 (2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z));
				Func<double, float> degrees = r => (float)((r * 180 / Math.PI + 360) % 360);
				return new Vector3 (degrees (x), degrees (y), degrees (z));
			}
		}

		/// <summary>
		/// Turns about the object's own axes.
		/// </summary>
		public void Rotate (Vector3 eulerAngles)
		{
			rotation = rotation * Quaternion.Euler (eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			Rotate (new Vector3 (xAngle, yAngle, zAngle));
		}

		public override string ToString ()
		{
			return "Transform at " + position + " turned " + localEulerAngles;
		}
	}

	/// <summary>
	/// Looks along +z; the viewport spans a fixed 10 units each way with (0.5, 0.5) at the camera.
	/// </summary>
	public class Camera : Behaviour
	{
		const float viewSize = 10;

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3 (d.x / viewSize + 0.5f, d.y / viewSize + 0.5f, d.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			return transform.position + new Vector3 ((position.x - 0.5f) * viewSize, (position.y - 0.5f) * viewSize, position.z);
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>
	/// No sound device: playing prints a line, and the source counts as playing for the clip's length,
	/// or for good when it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool playOnAwake;
		bool playing;
		float end;

		public bool isPlaying { get { return playing && (loop || Time.unscaledTime < end); } }

		public void Play ()
		{
			if (clip == null)
				return;
			playing = true;
			end = Time.unscaledTime + clip.length;
			Console.WriteLine ("audio: " + name + " plays " + clip.name);
		}

		public void Stop ()
		{
			if (isPlaying)
				Console.WriteLine ("audio: " + name + " stops " + clip.name);
			playing = false;
		}

		public void PlayOneShot (AudioClip clip)
		{
			// Leaves isPlaying as it was, though in Unity a one-shot counts as playing while it
			// sounds.
			Console.WriteLine ("audio: " + name + " plays " + clip.name + " once");
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position)
		{
			Console.WriteLine ("audio: " + clip.name + " plays at " + position);
		}

		public override string ToString ()
		{
			return "AudioSource " + (clip == null ? "-" : clip.name) + (isPlaying ? " playing" : " silent") + " volume " + volume + " pitch " + pitch + (loop ? " loop" : "");
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
		public Vector3 velocity;

		public override string ToString ()
		{
			return "Rigidbody velocity " + velocity + " centerOfMass " + centerOfMass;
		}
	}

	public class Collider : Component
	{
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		/// <summary>
		/// A plain field that stays as set; Unity's rpm is read-only and follows the simulated
		/// wheel.
		/// </summary>
		public float rpm;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };

		public override string ToString ()
		{
			return "WheelCollider motor " + motorTorque + " brake " + brakeTorque + " steer " + steerAngle + " friction " + forwardFriction.stiffness + "/" + sidewaysFriction.stiffness;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Canvas : Behaviour
	{
		public override string ToString ()
		{
			return "Canvas " + (enabled ? "enabled" : "disabled");
		}
	}
}
