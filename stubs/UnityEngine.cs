// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that the
// project calls, behaving as the engine does where the scripts rest on it. Engine does the
// engine's own part: it starts a scene that was built and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class GameObject {
		internal static List<GameObject> built = new List<GameObject> (), scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string name, tag;
		public GameObject parent;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name, GameObject parent = null, string tag = null) {
			this.name = name;
			this.parent = parent;
			this.tag = tag;
			built.Add (this);
		}

		public bool activeInHierarchy { get { return activeSelf && (parent == null || parent.activeInHierarchy); } }

		string path { get { return parent == null ? name : parent.path + "/" + name; } }

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>Calls the method of that name, private ones too, on each component of this object.</summary>
		public void SendMessage (string methodName) {
			foreach (Component component in components.ToList ())
				Engine.Call (component, methodName);
		}

		public static GameObject Find (string path) {
			return scene.FirstOrDefault (found => found.path == path && found.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return scene.FirstOrDefault (found => found.tag == tag && found.activeInHierarchy);
		}
	}

	public class Component {
		public GameObject gameObject;

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}

		public bool active {
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive (value); }
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) {
			Engine.Resume (routine);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
		internal static double clock;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public enum KeyCode { None, Escape }

	public static class Application {
		public static int loadedLevel;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		// The level that the scene asked for, or null while it asked for none.
		public static string levelAsked;

		public static void LoadLevel (int index) {
			LoadLevel (index.ToString ());
		}

		public static void LoadLevel (string name) {
			Console.WriteLine ("LoadLevel " + name);
			levelAsked = name;
		}
	}

	public static class Input {
		// The key that is held down.
		public static KeyCode held;

		public static bool GetKey (KeyCode key) {
			return key == held;
		}
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public static class AudioListener {
		public static float volume;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public class AudioClip {
		public string name;
	}

	// The audio device's stand-in: it prints what it plays.
	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("Sound " + clip.name);
		}
	}

	public static class Engine {
		static List<(IEnumerator routine, float wake)> routines = new List<(IEnumerator, float)> ();

		/// <summary>Starts the objects built since the last start as scene number index.</summary>
		public static void StartScene (int index) {
			GameObject.scene = GameObject.built;
			GameObject.built = new List<GameObject> ();
			routines.Clear ();
			Application.loadedLevel = index;
			Application.levelAsked = null;
			Send ("Awake");
			Send ("OnEnable");
			Send ("Start");
		}

		/// <summary>Runs one frame; the scene ends with it when a level was asked for.</summary>
		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time = (float)(Time.clock += Time.deltaTime);
			Send ("Update");
			foreach (var due in routines.Where (waiting => waiting.wake <= Time.time).ToList ()) {
				routines.Remove (due);
				Resume (due.routine);
			}
			Send ("OnGUI");
			if (Application.levelAsked != null) {
				GameObject.scene = new List<GameObject> ();
				routines.Clear ();
			}
		}

		internal static void Resume (IEnumerator routine) {
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add ((routine, Time.time + (wait == null ? 0 : wait.seconds)));
			}
		}

		// Each enabled behaviour of each active object gets the message.
		static void Send (string message) {
			foreach (GameObject found in GameObject.scene.ToList ())
				foreach (Behaviour behaviour in found.components.OfType<Behaviour> ().ToList ())
					if (found.activeInHierarchy && behaviour.enabled)
						Call (behaviour, message);
		}

		internal static void Call (Component component, string methodName) {
			MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (method != null)
				method.Invoke (component, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
