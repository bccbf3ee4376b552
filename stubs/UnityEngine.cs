// Stand-in for the Unity engine, the host that loads the scripts: only the members that are called.
// Engine is the host's own part: the loaded scene's roots, its frames and the scene builders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {

	public static class Engine {
		public static List<GameObject> roots = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static double time;
		internal static int frame;

		public static void Frame() {
			frame++;
			time += Time.deltaTime;
			List<MonoBehaviour> scripts = roots.ToList().SelectMany(g => Live(g.transform)).ToList();
			foreach(MonoBehaviour b in scripts.Where(b => b.live)) {
				if(!b.started) {
					b.started = true;
					b.Call("Start");
				}
				b.Call("Update");
			}
			foreach(MonoBehaviour b in scripts.Where(b => b.live)) {
				b.Tick();
			}
		}

		static IEnumerable<MonoBehaviour> Live(Transform t) {
			if(!t.gameObject.activeInHierarchy) {
				return Enumerable.Empty<MonoBehaviour>();
			}
			return t.gameObject.components.OfType<MonoBehaviour>().Concat(t.children.SelectMany(Live));
		}

		public static void Report(Exception e) {
			while(e is TargetInvocationException && e.InnerException != null) {
				e = e.InnerException;
			}
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}
	}

	public class Object {
		private string _name;
		public virtual string name { get { return _name; } set { _name = value; } }
		internal virtual bool alive { get { return true; } }

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && o.alive;
		}

		// Copies the object with its components and children; references inside the copy point
		// at the copy, as Unity remaps a prefab's.
		public static T Instantiate<T>(T original) where T : Object {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// A component passed here becomes null and throws, whereas Unity copies the
			// component's whole object and returns the copied component.
			GameObject copy = Copy(original as GameObject, map);
			copy.name += "(Clone)";
			foreach(Component c in map.Values.OfType<Component>()) {
				for(Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if(v is Object o && map.ContainsKey(o)) {
							f.SetValue(c, map[o]);
						}
						else if(v is UnityEvent e) {
							f.SetValue(c, e.Copy(map));
						}
					}
				}
			}
			Engine.roots.Add(copy);
			copy.Sync();
			return (T)map[original];
		}

		static GameObject Copy(GameObject o, Dictionary<Object, Object> map) {
			GameObject g = (GameObject)o.MemberwiseClone();
			map[o] = g;
			g.components = o.components.Select(c => c.CopyTo(g, map)).ToList();
			g.transform.children = o.transform.children.Select(t => Copy(t.gameObject, map).transform).ToList();
			g.transform.children.ForEach(t => t.parentT = g.transform);
			return g;
		}

		public static void Destroy(Object obj) {
			// Only GameObjects are accepted here, so a component throws InvalidCastException, and
			// destruction happens at once; Unity removes a component and delays every destruction
			// until after the current Update loop.
			GameObject g = (GameObject)obj;
			g.Mark();
			g.Sync();
			g.transform.Detach();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		private bool active = true;

		public GameObject(string name) {
			this.name = name;
			// New objects get a RectTransform here, whereas Unity gives them a plain Transform.
			components.Add(new RectTransform { gameObject = this });
			Engine.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		internal override bool alive { get { return !destroyed; } }

		public void SetActive(bool value) {
			active = value;
			Sync();
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			Sync();
			return c;
		}

		// Awake, OnEnable and OnDisable as the object enters or leaves the active hierarchy.
		internal void Sync() {
			foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				b.Sync();
			}
			foreach(Transform t in transform.children.ToList()) {
				t.gameObject.Sync();
			}
		}

		internal void Mark() {
			destroyed = true;
			transform.children.ForEach(t => t.gameObject.Mark());
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool alive { get { return gameObject; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public void SendMessageUpwards(string method, object value) {
			for(Transform t = transform; t != null; t = t.parent) {
				foreach(MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) {
					// A missing receiver is skipped silently here, whereas Unity's default options
					// log an error.
					b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == 1)?.Invoke(b, new[] { value });
				}
			}
		}

		internal virtual Component CopyTo(GameObject g, Dictionary<Object, Object> map) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			map[this] = c;
			return c;
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		internal Transform parentT;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;

		public Transform parent {
			get { return parentT; }
			set {
				// The local position stays as it was, whereas Unity's parent setter keeps the
				// world position.
				Detach();
				parentT = value;
				if(value == null) {
					Engine.roots.Add(gameObject);
				}
				else {
					value.children.Add(this);
				}
				gameObject.Sync();
			}
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string n) {
			// This matches direct children by exact name only; Unity also follows paths such as
			// a/b.
			return children.FirstOrDefault(t => t.name == n);
		}

		internal void Detach() {
			if(parentT == null) {
				Engine.roots.Remove(gameObject);
			}
			else {
				parentT.children.Remove(this);
			}
		}

		internal override Component CopyTo(GameObject g, Dictionary<Object, Object> map) {
			Transform t = (Transform)base.CopyTo(g, map);
			t.parentT = null;
			return t;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component {
		/// <summary>
		/// Setting enabled here runs no OnEnable or OnDisable, and a script that is already live
		/// keeps updating; in Unity, a disabled script stops updating.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		class Routine {
			public IEnumerator e;
			public double wake;
			public int frame;
		}

		internal bool awoken, live, started;
		private List<Routine> routines = new List<Routine>();

		public void StartCoroutine(IEnumerator routine) {
			Routine r = new Routine { e = routine };
			if(Advance(r)) {
				routines.Add(r);
			}
		}

		public void StopAllCoroutines() {
			routines.Clear();
		}

		// Runs each waiting coroutine once a frame, a WaitForSeconds once its time is up.
		internal void Tick() {
			foreach(Routine r in routines.ToList()) {
				if(routines.Contains(r) && r.frame < Engine.frame && Engine.time >= r.wake - 1e-4 && !Advance(r)) {
					routines.Remove(r);
				}
			}
		}

		bool Advance(Routine r) {
			if(!r.e.MoveNext()) {
				return false;
			}
			WaitForSeconds w = r.e.Current as WaitForSeconds;
			r.wake = w == null ? 0 : Engine.time + w.seconds;
			r.frame = Engine.frame;
			return true;
		}

		internal void Sync() {
			if(gameObject.activeInHierarchy && !awoken) {
				awoken = true;
				Call("Awake");
			}
			if(gameObject.activeInHierarchy && enabled && !live) {
				live = true;
				Call("OnEnable");
			}
			else if(!gameObject.activeInHierarchy && live) {
				live = false;
				routines.Clear();
				Call("OnDisable");
			}
		}

		internal void Call(string method) {
			try {
				GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
			}
			catch(Exception e) {
				Engine.Report(e);
			}
		}

		internal override Component CopyTo(GameObject g, Dictionary<Object, Object> map) {
			MonoBehaviour b = (MonoBehaviour)base.CopyTo(g, map);
			b.awoken = b.live = b.started = false;
			b.routines = new List<Routine>();
			return b;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Camera : Behaviour {
	}

	public class AudioSource : Behaviour {
		// Sound is a device: prints the clip that would play.
		public void Play() {
			Debug.Log("(sound: " + name + ")");
		}
	}

	public class Material : Object {
		private Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string n, float value) {
			floats[n] = value;
		}

		public float GetFloat(string n) {
			return floats.TryGetValue(n, out float v) ? v : 0;
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		// A text file under Assets/Resources, else a blank placeholder (the art is not here).
		public static Object Load(string path) {
			string file = Application.dataPath + "/Resources/" + path + ".txt";
			if(File.Exists(file)) {
				return new TextAsset { text = File.ReadAllText(file) };
			}
			// A missing asset gives a new, detached, empty GameObject here, whereas Unity returns
			// null.
			GameObject g = new GameObject(Path.GetFileName(path));
			g.transform.Detach();
			return g;
		}
	}

	public static class Application {
		public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");

		public static void LoadLevel(string name) {
			foreach(GameObject g in Engine.roots.ToList()) {
				Object.Destroy(g);
			}
			Engine.scenes[name]();
		}
	}

	// Kept in a key=value file; PLAYERPREFS names it, else ~/.hostage-rescue-prefs.
	public static class PlayerPrefs {
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hostage-rescue-prefs");
		private static string loaded;
		private static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if(loaded != path) {
					loaded = path;
					values = File.Exists(path)
						? File.ReadAllLines(path).Where(l => l.Contains('=')).Select(l => l.Split('=', 2)).ToDictionary(p => p[0].Trim(), p => p[1].Trim())
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) {
			return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Values[key] = value.ToString();
			// Every SetInt rewrites the whole file here; Unity writes to disk on Save or on quit.
			File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogFormat(string format, params object[] args) {
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
		}
	}

	public static class Input {
		public static Vector3 mousePosition;
		// The host sets the button pressed in this frame; -1 for none.
		public static int buttonDown = -1;

		public static bool GetMouseButtonDown(int button) {
			return button == buttonDown;
		}
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed here, unlike Unity's actual window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts exactly 0.02 seconds here; in Unity, frame length varies.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Mathf {
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Abs(float v) { return Math.Abs(v); }
		public static float Clamp(float v, float min, float max) { return Math.Clamp(v, min, max); }
		/// <summary>
		/// The tolerance is absolute here; Unity scales its tolerance with the larger value.
		/// </summary>
		public static bool Approximately(float a, float b) { return Math.Abs(a - b) < 1e-6f; }
	}

	public struct Vector2 {
		public float x, y;
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.x * f, a.y * f); }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static float Angle(Vector3 a, Vector3 b) {
			float m = a.magnitude * b.magnitude;
			return m < 1e-15f ? 0 : (float)(Math.Acos(Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / m, -1, 1)) * 180 / Math.PI);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	// All rotations here are about z.
	public struct Quaternion {
		private float z;
		/// <summary>
		/// Only z is kept and x and y are ignored, unlike Unity's full rotation.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { z = z }; }
		public static Quaternion Euler(Vector3 v) { return Euler(v.x, v.y, v.z); }
		public Vector3 eulerAngles { get { return new Vector3(0, 0, (z % 360 + 360) % 360); } }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return Euler(0, 0, a.z + b.z); }
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		private List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			calls.Add(call);
		}

		public void Invoke() {
			calls.ToList().ForEach(c => c());
		}

		// A listener on a copied script calls the copy.
		internal UnityEvent Copy(Dictionary<Object, Object> map) {
			UnityEvent e = new UnityEvent();
			foreach(UnityAction c in calls) {
				e.AddListener(c.Target is Object o && map.ContainsKey(o) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map[o], c.Method) : c);
			}
			return e;
		}
	}
}

namespace UnityEngine.EventSystems {
}
