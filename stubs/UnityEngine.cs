// Stand-in for the Unity engine (UnityEngine), the host that runs these scripts; not a rebuild.
// It keeps one scene of GameObjects in memory and plays a frame on Engine.Frame(): Awake, Start,
// Update, LateUpdate, then the coroutines. Input, screen size and frame time are set by whoever
// plays the host (the tests and the example). Cameras look along +z; colliders are boxes without
// rotation; audio, movies and level loads are only recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Routine> routines = new List<Routine>();

		private class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float time;
		}

		internal static List<Component> Components() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
		}

		/// <summary>
		/// Drops the scene, as a level load does; objects given to DontDestroyOnLoad stay.
		/// </summary>
		public static void NewScene() {
			objects.RemoveAll(o => !o.keep);
			routines.RemoveAll(r => !r.owner.gameObject.keep);
		}

		public static void Frame() {
			Time.frameCount++;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = Components().OfType<MonoBehaviour>().ToList();
			// Awake waits here for the next frame, unlike Unity, which calls it inside
			// AddComponent on an active object, so fields set right after AddComponent are already
			// in place when Awake runs.
			foreach (MonoBehaviour script in scripts.Where(s => !s.awoken)) {
				script.awoken = true;
				Call(script, "Awake");
			}
			foreach (MonoBehaviour script in scripts.Where(s => !s.started)) {
				if (script.enabled && script.gameObject.activeInHierarchy) {
					script.started = true;
					IEnumerator start = Call(script, "Start") as IEnumerator;
					if (start != null) {
						script.StartCoroutine(start);
					}
				}
			}
			// Only these two messages are sent each frame, unlike Unity, which also sends others
			// such as OnEnable and OnMouseDown, so mouse handlers run here only when called
			// directly.
			foreach (string message in new[] { "Update", "LateUpdate" }) {
				foreach (MonoBehaviour script in scripts) {
					if (script.started && script.enabled && script.gameObject.activeInHierarchy) {
						Call(script, message);
					}
				}
			}
			// Coroutines resume after LateUpdate here, while Unity resumes yield null and
			// WaitForSeconds after Update and before LateUpdate.
			foreach (Routine routine in routines.ToList()) {
				if (Time.frameCount >= routine.frame && Time.time >= routine.time) {
					Step(routine);
				}
			}
		}

		/// <summary>
		/// Plays frames until the given seconds of game time have passed.
		/// </summary>
		public static void Frames(float seconds) {
			for (float played = 0; played < seconds; played += Time.deltaTime) {
				Frame();
			}
		}

		/// <summary>
		/// One finger at a screen point in the given phase, for one frame.
		/// </summary>
		public static void Touch(Vector3 point, TouchPhase phase) {
			Touches(new Touch { position = point, phase = phase });
		}

		/// <summary>
		/// These fingers down, for one frame.
		/// </summary>
		public static void Touches(params Touch[] fingers) {
			Input.touches = fingers;
			Frame();
			Input.touches = new Touch[0];
		}

		internal static object Call(object target, string method) {
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return info == null ? null : info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Step(routine);
		}

		private static void Step(Routine routine) {
			if (!routine.body.MoveNext()) {
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.frame = Time.frameCount + 1;
			routine.time = Time.time + (wait == null ? 0 : wait.seconds);
		}
	}

	public class Object {
		public string name;

		public static Object FindObjectOfType(Type type) {
			return Engine.Components().FirstOrDefault(type.IsInstanceOfType);
		}

		/// <summary>
		/// Takes only a GameObject here, so a component fails at the cast, unlike Unity, which
		/// keeps the component's whole GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).keep = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		private bool active = true;
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		/// <summary>
		/// This object's and its children's components, skipping inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() {
			if (!activeInHierarchy) {
				return new T[0];
			}
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public GUITexture guiTexture {
			get { return GetComponent<GUITexture>(); }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = world;
			}
		}

		public Vector3 position {
			// A parent adds only its position here, unlike Unity, where the parent's rotation and
			// scale also act on the child's local position.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// Parents carry position only, so the rotation is the local one.
		public Quaternion rotation {
			get { return localRotation; }
			set { localRotation = value; }
		}

		public bool IsChildOf(Transform other) {
			return this == other || parent != null && parent.IsChildOf(other);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class HideInInspectorAttribute : Attribute {
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static float Distance(Vector2 a, Vector2 b) {
			return ((Vector3)a - b).magnitude;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public static readonly Vector3 one = new Vector3(1, 1, 1);
		public static readonly Vector3 forward = new Vector3(0, 0, 1);
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float this[int index] {
			get { return index == 0 ? x : index == 1 ? y : z; }
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	/// <summary>
	/// Keeps the Euler angles it was made from.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public static readonly Color black = new Color(0, 0, 0);
		public static readonly Color red = new Color(1, 0, 0);
		public float r;
		public float g;
		public float b;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public static class Mathf {
		public static float Pow(float f, float p) {
			return (float)Math.Pow(f, p);
		}

		public static float Max(float a, float b) {
			return Math.Max(a, b);
		}

		public static float Min(float a, float b) {
			return Math.Min(a, b);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}

	public static class Random {
		private static readonly System.Random generator = new System.Random();

		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {
		}
	}

	public static class Time {
		public static float deltaTime = 1 / 30f;
		public static float time;
		public static int frameCount;
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static Vector3 mousePosition;
		// The mouse button pressed down this frame, -1 for none.
		public static int mouseButtonDown = -1;
		public static Touch[] touches = new Touch[0];

		public static int touchCount {
			get { return touches.Length; }
		}

		public static bool GetMouseButtonDown(int button) {
			return button == mouseButtonDown;
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Prefs live only in this dictionary, so they last until the process ends and are shared
		/// by every test, unlike Unity, which saves them to disk.
		/// </summary>
		private static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue) {
			string value;
			return prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) {
			prefs[key] = value;
		}

		public static void DeleteAll() {
			prefs.Clear();
		}
	}

	public static class Application {
		public static string loadedLevelName;

		public static void LoadLevel(string name) {
			loadedLevelName = name;
		}
	}

	/// <summary>
	/// A perspective camera at its transform's position, looking along +z.
	/// </summary>
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor;

		public static Camera main {
			// The first enabled camera counts as main here, unlike Unity, which takes the first
			// enabled camera tagged MainCamera.
			get { return Engine.Components().OfType<Camera>().FirstOrDefault(c => c.enabled); }
		}

		// Pixels for one world unit at one unit from the camera.
		private float pixelsPerUnit {
			get { return Screen.height / (2 * (float)Math.Tan(fieldOfView * Math.PI / 360)); }
		}

		public Vector3 WorldToScreenPoint(Vector3 point) {
			Vector3 local = point - transform.position;
			float scale = pixelsPerUnit / local.z;
			return new Vector3(Screen.width / 2f + local.x * scale, Screen.height / 2f + local.y * scale, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 point) {
			float scale = point.z / pixelsPerUnit;
			return transform.position + new Vector3((point.x - Screen.width / 2f) * scale, (point.y - Screen.height / 2f) * scale, point.z);
		}

		public Ray ScreenPointToRay(Vector3 point) {
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(point.x, point.y, 1)) - transform.position);
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction * (1 / direction.magnitude);
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		public static RaycastHit[] RaycastAll(Ray ray) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (BoxCollider box in Engine.Components().OfType<BoxCollider>().Where(b => b.enabled)) {
				float distance;
				if (box.Intersect(ray, out distance)) {
					hits.Add(new RaycastHit { collider = box, distance = distance });
				}
			}
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = RaycastAll(ray).OrderBy(h => h.distance).FirstOrDefault();
			return hit.collider != null;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		// Slab test against the box around the transform's position, scaled by localScale.
		internal bool Intersect(Ray ray, out float distance) {
			// A ray that starts inside a box hits it at distance 0 here, unlike Unity, whose
			// raycasts miss colliders containing the ray's origin.
			distance = 0;
			float far = float.MaxValue;
			for (int axis = 0; axis < 3; axis++) {
				float half = size[axis] * transform.localScale[axis] / 2;
				float from = ray.origin[axis] - transform.position[axis];
				float step = ray.direction[axis];
				if (step == 0) {
					if (Math.Abs(from) > half) {
						return false;
					}
					continue;
				}
				float enter = (-half - from) / step;
				float exit = (half - from) / step;
				distance = Math.Max(distance, Math.Min(enter, exit));
				far = Math.Min(far, Math.Max(enter, exit));
			}
			return distance <= far;
		}
	}

	public class Material : Object {
		public int renderQueue = 2000;
	}

	public class Renderer : Component {
		public bool enabled = true;
		private Material ownMaterial;

		public Material material {
			get { return ownMaterial ?? (ownMaterial = new Material()); }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;

		public void Play() {
			// isPlaying stays true until Stop, as nothing here ends a clip, unlike Unity, where it
			// turns false when a non-looping clip finishes.
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public enum FullScreenMovieControlMode {
		Full
	}

	/// <summary>
	/// The device's movie player: only reports the movie that it was asked to play.
	/// </summary>
	public static class Handheld {
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) {
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
		}
	}
}
