// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), not Unity itself:
// only the members that the scripts call, and Engine, the engine's own part that the start and the tests drive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Component {
		public GameObject gameObject;

		public T[] GetComponents<T>() {
			return gameObject.components.OfType<T>().ToArray();
		}
	}

	public class MonoBehaviour : Component {
		internal readonly List<Call> calls = new List<Call>();
		internal bool started;

		public void Invoke(string methodName, float time) {
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			calls.Add(new Call { owner = this, method = methodName, due = Time.time + time, rate = repeatRate, order = Engine.nextOrder++ });
		}

		public void CancelInvoke() {
			calls.Clear();
		}

		public void CancelInvoke(string methodName) {
			calls.RemoveAll(c => c.method == methodName);
		}

		public static void print(object message) {
			Console.WriteLine(message);
		}

		public static void DontDestroyOnLoad(GameObject target) {
			target.kept = true;
		}

		internal void Run(string methodName) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(this, null);
		}
	}

	class Call {
		public MonoBehaviour owner;
		public string method;
		public float due, rate;
		public long order;
	}

	public class GameObject {
		public string name;
		public bool activeSelf { get; private set; } = true;
		internal bool kept;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Random {
		public static int Range(int minInclusive, int maxExclusive) {
			return System.Random.Shared.Next(minInclusive, maxExclusive);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
	}

	public enum TouchPhase { Began }

	public struct Touch {
		public TouchPhase phase;
	}

	public static class Input {
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) {
			return values.TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		/// <summary>
		/// Nothing is written to disk here, unlike Unity, where Save writes the preferences out.
		/// </summary>
		public static void Save() {
		}
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public static class Application {
		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}
	}

	// The engine's own part: its objects, its frames, and the start's scene builder that LoadScene hands on to.
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static long nextOrder;
		public static Action<string> BuildScene;

		// Moves Time.time on by step, running every Invoke that falls due within it in time order;
		// then Start once on each new behaviour and Update on the active ones, with these touches.
		public static void Frame(float step, params Touch[] touches) {
			float end = Time.time + step;
			Call next;
			while ((next = Behaviours().SelectMany(b => b.calls).Where(c => c.due <= end).OrderBy(c => c.due).ThenBy(c => c.order).FirstOrDefault()) != null) {
				Time.time = next.due;
				if (next.rate > 0) {
					next.due += next.rate;
				} else {
					next.owner.calls.Remove(next);
				}
				next.owner.Run(next.method);
			}
			Time.time = end;
			Input.touches = touches;
			// Start runs here even on inactive objects; Unity calls it only once the object is
			// active and enabled.
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				b.Run("Start");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.activeSelf)) {
				b.Run("Update");
			}
			Input.touches = new Touch[0];
		}

		// Drops every object, kept ones too, and the saved settings, and sets the clock back to 0.
		public static void Reset() {
			objects.Clear();
			PlayerPrefs.values.Clear();
			Time.time = 0;
		}

		static List<MonoBehaviour> Behaviours() {
			return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Color color = Color.white;
		public float fillAmount = 1;
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static Scene active;

		public static Scene GetActiveScene() {
			return active;
		}

		// Drops every object not kept by DontDestroyOnLoad, then the start builds the named scene.
		public static void LoadScene(string sceneName) {
			// The scene changes at once, inside this call; Unity finishes a LoadScene only in the
			// next frame.
			Engine.objects.RemoveAll(o => !o.kept);
			active = new Scene { name = sceneName };
			Engine.BuildScene(sceneName);
		}
	}
}
