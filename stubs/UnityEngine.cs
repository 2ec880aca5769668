// Stand-in for the Unity 4.6 engine (UnityEngine): only the members the scripts use, with the
// behaviour they rely on. Runtime is the host's side: scenes, frames, clicks and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>
		/// Only a GameObject can be copied or destroyed here, and any other Object, such as a
		/// component, fails the cast, whereas Unity's Instantiate and Destroy take any Object.
		/// </summary>
		public static Object Instantiate(Object original) { return Runtime.Clone((GameObject)original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = Runtime.Clone((GameObject)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj) { Runtime.ToDestroy.Add((GameObject)obj); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Runtime.Objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes here; unlike Unity, no OnEnable or OnDisable is sent, and a first
		/// activation runs no Awake.
		/// </summary>
		public void SetActive(bool value) { active = value; }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			if (activeInHierarchy) {
				found.AddRange(components.OfType<T>());
				foreach (Transform child in transform) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) { return Runtime.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Runtime.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) { Runtime.StartCoroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 worldPosition;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// Rotation and scale are plain fields here, so turning or scaling a parent leaves its
		/// children as they are, while in Unity they turn and scale with it.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Children follow their parent, as in Unity.
		public Vector3 position {
			get { return worldPosition; }
			set { Vector3 d = value - worldPosition; worldPosition = value; foreach (Transform c in children) c.position += d; }
		}

		public Transform parent {
			get { return parentTransform; }
			set { if ((object)parentTransform != null) parentTransform.children.Remove(this); parentTransform = value; if ((object)value != null) value.children.Add(this); }
		}

		public void LookAt(Vector3 target)
		{
			Vector3 d = target - worldPosition;
			rotation = Quaternion.Euler(new Vector3(-Rad(Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z))), Rad(Math.Atan2(d.x, d.z)), 0));
		}
		static float Rad(double r) { return (float)(r * 180 / Math.PI); }

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 0 ? this * (1 / m) : this; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	// Kept as Euler angles, which is all the scripts give and read.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray { public Vector3 origin, direction; }
	public struct RaycastHit { public Transform transform; }

	public class Collider : Component { }
	public class AudioSource : Behaviour { public bool mute; }

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		// No renderer: a screen point is the board-plane point (x, z) straight below the camera.
		public Ray ScreenPointToRay(Vector3 p) { return new Ray { origin = new Vector3(p.x, transform.position.y, p.y), direction = new Vector3(0, -1, 0) }; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { bool v; return parameters.TryGetValue(name, out v) && v; }
		internal override Component Copy() { Animator a = (Animator)base.Copy(); a.parameters = new Dictionary<string, bool>(parameters); return a; }
	}

	// A blank placeholder; its name is its asset path.
	public class Texture : Object { }

	public static class Physics
	{
		// The nearest active object with a collider whose square footprint lies under the ray.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			foreach (GameObject o in Runtime.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Collider>() != null)) {
				Vector3 p = o.transform.position, s = o.transform.localScale;
				float along = ray.origin.y - p.y;
				if (Math.Abs(ray.origin.x - p.x) <= s.x / 2 && Math.Abs(ray.origin.z - p.z) <= s.z / 2 && along >= 0 && along <= distance
					&& (hit.transform == null || along < ray.origin.y - hit.transform.position.y))
					hit.transform = o.transform;
			}
			return hit.transform != null;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool clicked;
		/// <summary>
		/// Only the left button, 0, can report a press here; Unity reports the others too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
	}

	public static class Time
	{
		/// <summary>
		/// Each frame lasts a fixed 1/30 s of game time, scaled by timeScale, where Unity measures
		/// the real time the frame took.
		/// </summary>
		public const float Step = 1f / 30;
		public static float timeScale = 1;
		public static float time;
		public static float deltaTime { get { return Step * timeScale; } }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		/// <summary>
		/// Save does nothing, and values live only in memory for the process, whereas Unity writes
		/// them to disk.
		/// </summary>
		public static void Save() { }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources
	{
		public static Object Load(string path) { Object o; return Runtime.Assets.TryGetValue(path, out o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Runtime.PendingLevel = name; }
		/// <summary>
		/// Quit only sets a flag for the host to read, unlike Unity, which closes the application
		/// outside the editor.
		/// </summary>
		public static void Quit() { Runtime.Quitting = true; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return rng.Next(min, max); }
		/// <summary>
		/// The float range never returns max here, while Unity's float Range includes both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	/// <summary>
	/// Label only collects its text in Runtime.Labels and nothing is drawn, unlike Unity's layout.
	/// </summary>
	public static class GUILayout { public static void Label(string text) { Runtime.Labels.Add(text); } }

	/// <summary>
	/// The host's side of the engine: the running scene, its frames, the scene builders and the
	/// assets that Resources serves.
	/// </summary>
	public static class Runtime
	{
		public static List<GameObject> Objects = new List<GameObject>();
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		public static List<string> Labels = new List<string>();
		public static string SceneName, PendingLevel;
		public static bool Quitting;
		internal static List<GameObject> ToDestroy = new List<GameObject>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static Dictionary<IEnumerator, float> resumeAt = new Dictionary<IEnumerator, float>();

		/// Takes an object built by the host out of the scene, to be served by Resources.
		public static void AddAsset(string path, Object asset)
		{
			if (asset is GameObject) foreach (GameObject o in Hierarchy((GameObject)asset)) Objects.Remove(o);
			Assets[path] = asset;
		}

		static IEnumerable<GameObject> Hierarchy(GameObject root)
		{
			yield return root;
			foreach (Transform c in root.transform) foreach (GameObject o in Hierarchy(c.gameObject)) yield return o;
		}

		static IEnumerable<MonoBehaviour> Scripts(IEnumerable<GameObject> objects, bool active)
		{
			return objects.ToList().Where(o => !active || o.activeInHierarchy && !o.destroyed)
				.SelectMany(o => o.components.OfType<MonoBehaviour>().Where(b => !active || b.enabled && !b.gameObject.destroyed).ToList());
		}

		public static void LoadLevel(string name)
		{
			foreach (GameObject o in Objects) o.destroyed = true;
			Objects.Clear();
			coroutines.Clear();
			SceneName = name;
			Scenes[name]();
			// Awake reaches every script here, even on inactive objects, whereas Unity waits until
			// an object is first active.
			foreach (MonoBehaviour b in Scripts(Objects, false)) Send(b, "Awake");
		}

		/// One frame: Start of new scripts, the player's input, Update of enabled scripts,
		/// coroutines, OnGUI, destroys, LoadLevel.
		public static void Frame(Action input = null)
		{
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Scripts(Objects, true).Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
			if (input != null) input();
			foreach (MonoBehaviour b in Scripts(Objects, true)) Send(b, "Update");
			foreach (var c in coroutines.ToList())
				if (!c.Key.gameObject.destroyed && Time.time >= resumeAt[c.Value]) Step(c.Key, c.Value);
			Labels.Clear();
			foreach (MonoBehaviour b in Scripts(Objects, true)) Send(b, "OnGUI");
			foreach (GameObject o in ToDestroy.SelectMany(Hierarchy).ToList()) {
				o.destroyed = true;
				Objects.Remove(o);
				o.transform.parent = null;
			}
			ToDestroy.Clear();
			Input.clicked = false;
			if (PendingLevel != null) { string level = PendingLevel; PendingLevel = null; LoadLevel(level); }
		}

		/// A click of the mouse's left button at a screen point, for the frame's input.
		public static void Click(Vector3 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.clicked = true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
			Step(owner, routine);
		}

		static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (Call(owner, () => routine.MoveNext())) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				// Only WaitForSeconds is honoured: any other yielded value, a nested coroutine
				// included, waits one frame, whereas Unity waits for a nested coroutine to finish.
				resumeAt[routine] = Time.time + (wait == null ? Time.deltaTime : wait.seconds);
			} else {
				coroutines.RemoveAll(c => c.Value == routine);
				resumeAt.Remove(routine);
			}
		}

		static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) Call(b, () => { m.Invoke(b, null); return true; });
		}

		// As in Unity, an exception in a script is printed and the frame goes on.
		static bool Call(MonoBehaviour b, Func<bool> f)
		{
			try { return f(); }
			catch (Exception e) {
				Console.WriteLine("Exception in " + b.GetType().Name + ": " + (e is TargetInvocationException ? e.InnerException : e));
				return false;
			}
		}

		/// Instantiate: a copy of the object with its children and components, whose references
		/// into the copied hierarchy point at the copies; Awake of the copy's scripts runs at once.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue(c) as Object;
						if ((object)v != null && map.ContainsKey(v)) f.SetValue(c, map[v]);
					}
			foreach (MonoBehaviour b in Scripts(Hierarchy(clone), false)) Send(b, "Awake");
			return clone;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject o = new GameObject(original.name);
			o.tag = original.tag;
			o.active = original.active;
			o.transform.position = original.transform.position;
			o.transform.rotation = original.transform.rotation;
			o.transform.localScale = original.transform.localScale;
			o.transform.parent = parent;
			map[original] = o;
			map[original.transform] = o.transform;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				Component copy = c.Copy();
				copy.gameObject = o;
				if (copy is MonoBehaviour) ((MonoBehaviour)copy).started = false;
				o.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform) CloneTree(child.gameObject, o.transform, map);
			return o;
		}
	}
}
