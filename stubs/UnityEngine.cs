// Stand-in for the Unity engine, which can't run here: only the members that src/ calls, and the
// Engine class through which the host (example/) drives frames and scene loads. Nothing is drawn,
// heard or simulated; objects, components and their values are plain fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		// As in Unity, an object tests true in an `if` when it exists.
		public static implicit operator bool(Object o) => o is not null;
	}

	public class GameObject : Object {
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();

		// A new object belongs to the current scene.
		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		// Calls the method of that name, public or not, on each script of this object.
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (var script in components.OfType<MonoBehaviour>().ToList())
				received |= script.Receive(methodName, value);
			if (!received)
				throw new MissingMethodException("SendMessage " + methodName + " has no receiver!");
		}

		// An active object of the current scene, or null.
		public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(routine);
		}

		// Calls this script's method of that name, public or not, with value when it takes one;
		// false when the script has no such method.
		public bool Receive(string methodName, object value = null) {
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return false;
			method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			return true;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		// How often Play was called.
		public int plays;

		public void Play() {
			plays++;
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime;
	}

	public static class Mathf {
		public static float Floor(float f) => MathF.Floor(f);
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		public static SortedDictionary<string, int> ints = new SortedDictionary<string, int>();

		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value) {
			ints[key] = value;
		}
	}

	public static class Application {
		// The scene is replaced at the end of the frame.
		public static void LoadLevel(string name) {
			Engine.pending = name;
		}
	}

	// The host's side: the current scene, its frames and its loads.
	public static class Engine {
		public static string scene;
		public static List<GameObject> objects = new List<GameObject>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		// Builds the objects of the scene of that name; set by the host.
		public static Action<string> build;
		internal static string pending;
		static int frame;
		static List<Routine> routines = new List<Routine>();

		class Routine {
			public IEnumerator body;
			public int frame;
			public float wait;
		}

		// The old objects and their coroutines are gone; Time.timeScale and PlayerPrefs stay.
		public static void Load(string name) {
			objects.Clear();
			routines.Clear();
			pending = null;
			scene = name;
			build?.Invoke(name);
		}

		// One frame of that many unscaled seconds: Awake, Start, the host's input, Update, the
		// coroutines, and last the scene load that a script asked for.
		public static void Frame(float seconds, Action input = null) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			var scripts = Scripts();
			foreach (var script in scripts.Where(s => !s.awoken)) {
				script.awoken = true;
				Try(() => script.Receive("Awake"));
			}
			foreach (var script in scripts.Where(s => !s.started)) {
				script.started = true;
				Try(() => script.Receive("Start"));
			}
			if (input != null)
				Try(input);
			foreach (var script in Scripts().Where(s => s.started))
				Try(() => script.Receive("Update"));
			// A routine goes on the frame after it yields, once the seconds it waits for have passed.
			foreach (var routine in routines.ToList()) {
				if (routine.frame == frame || (routine.wait -= Time.deltaTime) > 0.0001f)
					continue;
				if (!Step(routine))
					routines.Remove(routine);
			}
			if (pending != null)
				Load(pending);
		}

		// Runs the routine at once up to its first yield.
		internal static void StartCoroutine(IEnumerator body) {
			var routine = new Routine { body = body, frame = frame };
			if (Step(routine))
				routines.Add(routine);
		}

		static bool Step(Routine routine) {
			bool more = false;
			Try(() => more = routine.body.MoveNext());
			routine.wait = more && routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f;
			return more;
		}

		static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		// As Unity's console does, an exception in a script is printed and the frame goes on.
		static void Try(Action action) {
			try {
				action();
			} catch (Exception e) {
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}
}
