// Stand-in for the Unity engine (namespace UnityEngine): only the members the game's scripts call,
// plus a few marked "host" that the example uses to play the engine's part. It keeps a scene of
// objects and their components, does the rotation math, keeps PlayerPrefs in memory and moves
// rigidbodies; nothing is drawn, heard or collided.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Here only a null reference tests false; in Unity a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null);
		}

		/// <summary>
		/// Unity copies every component and child; this stub gives a bare object with only the name
		/// plus "(Clone)", the tag, the active flag, the position and the rotation. The original
		/// must be a GameObject.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.tag = source.tag;
			clone.SetActive(source.activeSelf);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		/// <summary>
		/// Removal from the scene is immediate here and leaves the children in GameObject.all, and
		/// a component passed here stays in place. Unity destroys after the current Update loop,
		/// children included.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject.all.Remove(obj as GameObject);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {}
	}

	public sealed class GameObject : Object {
		/// <summary>host: every object of the loaded scene, in the order they were made.</summary>
		public static readonly List<GameObject> all = new List<GameObject>();

		private readonly List<Component> components = new List<Component>();
		private bool active = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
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

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		/// <summary>
		/// Matches whole names only; Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) {
			return all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		/// <summary>Calls the method, private ones too, on each script of the object that has it.</summary>
		public void SendMessage(string methodName, object value = null) {
			Call(methodName, value);
		}

		internal void Call(string methodName, params object[] args) {
			foreach (Component component in components.ToArray()) {
				MethodInfo method = component.GetType().GetMethod(methodName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A missing method is skipped silently here; Unity's SendMessage logs an error
				// when no script receives it.
				if (method == null) {
					continue;
				}
				try {
					method.Invoke(component, method.GetParameters().Length == 0 ? null : args);
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Light light { get { return gameObject.light; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}
	}

	public class MonoBehaviour : Component {}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler(0, 0, 0);
		public Transform parent;

		// No parent-child math: local values are the world values.
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>Rotates z degrees about z, then x about x, then y about y, as Unity does.</summary>
		public static Quaternion Euler(float x, float y, float z) {
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		public static Quaternion Euler(Vector3 euler) {
			return Euler(euler.x, euler.y, euler.z);
		}

		private static Quaternion Axis(float ax, float ay, float az, float degrees) {
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
			Vector3 f = fromDirection * (1 / fromDirection.magnitude);
			Vector3 t = toDirection * (1 / toDirection.magnitude);
			float dot = f.x * t.x + f.y * t.y + f.z * t.z;
			Vector3 axis = new Vector3(f.y * t.z - f.z * t.y, f.z * t.x - f.x * t.z, f.x * t.y - f.y * t.x);
			if (dot < -0.99999f) {
				// Opposite directions: half a turn about any axis square to the first.
				axis = Math.Abs(f.x) < 0.9f ? new Vector3(0, f.z, -f.y) : new Vector3(-f.z, 0, f.x);
				axis = axis * (1 / axis.magnitude);
				return new Quaternion(axis.x, axis.y, axis.z, 0);
			}
			Quaternion q = new Quaternion(axis.x, axis.y, axis.z, 1 + dot);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}

		/// <summary>The angles Euler takes to give this rotation, each in 0 to 360.</summary>
		public Vector3 eulerAngles {
			get {
				double sinX = Math.Max(-1, Math.Min(1, 2 * (w * x - y * z)));
				double ax = Math.Asin(sinX), ay, az;
				if (Math.Abs(sinX) < 0.99999) {
					ay = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					az = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				} else {
					ay = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					az = 0;
				}
				return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
			}
		}

		private static float Degrees(double radians) {
			double d = radians * 180 / Math.PI % 360;
			return (float)(d < 0 ? d + 360 : d);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}

	public static class Random {
		private static readonly System.Random random = new System.Random();

		/// <summary>Ints: the upper bound is never returned (min when the range is empty).</summary>
		public static int Range(int min, int max) {
			return max <= min ? min : random.Next(min, max);
		}

		/// <summary>Floats: both bounds may be returned.</summary>
		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		/// <summary>host: the real length of the frame being run.</summary>
		public static float unscaledDeltaTime = 0.02f;
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Application {
		public static event Action quitting;

		/// <summary>
		/// Quit raises quitting and returns, so the program keeps running, unlike a Unity build,
		/// which closes.
		/// </summary>
		public static void Quit() {
			if (quitting != null) {
				quitting();
			}
		}
	}

	public static class PlayerPrefs {
		private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) {
			object v;
			return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f) {
			object v;
			return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public enum KeyCode { Escape = 27 }

	public struct Touch {
		public Vector2 deltaPosition;
	}

	public static class Input {
		/// <summary>host: the keys held and those released in this frame, and this frame's touches.</summary>
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

		// No mouse or joystick on this host: every axis rests at 0.
		public static float GetAxis(string axisName) { return 0f; }
	}

	public class Shader : Object {}
	public class Texture : Object {}
	public class RenderTexture : Texture {}

	public class Material : Object {
		public readonly Shader shader;
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) {
			this.shader = shader;
		}

		public void SetColor(string name, Color value) { properties[name] = value; }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public Color GetColor(string name) { return properties.TryGetValue(name, out object v) ? (Color)v : default(Color); }
		public Texture GetTexture(string name) { return properties.TryGetValue(name, out object v) ? (Texture)v : null; }
		public float GetFloat(string name) { return properties.TryGetValue(name, out object v) ? (float)v : 0f; }
	}

	public class Renderer : Component {
		public Material[] materials = new Material[0];
	}

	public static class Graphics {
		// The renderer's work: nothing is drawn here.
		public static void Blit(Texture source, RenderTexture dest, Material mat) {}
	}

	public class Camera : Component {
		/// <summary>host: hands the camera's image through each script's OnRenderImage in turn.</summary>
		public void Render() {
			RenderTexture source = new RenderTexture();
			RenderTexture destination = new RenderTexture();
			gameObject.Call("OnRenderImage", source, destination);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool freezeRotation;
	}

	public struct RaycastHit {
		public float distance;
	}

	public static class Physics {
		/// <summary>host: one physics step, moving each active rigidbody by its velocity.</summary>
		public static void Simulate(float step) {
			foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy && g.rigidbody)) {
				// Velocity is applied as it stands, with no gravity or drag, unlike Unity's
				// physics.
				g.transform.position = g.transform.position + g.rigidbody.velocity * step;
			}
		}

		// No geometry here, so nothing lies between two points.
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class Collider : Component {}

	public class WheelCollider : Collider {
		/// <summary>Set by the host, as the physics would turn the wheel.</summary>
		public float rpm;
	}

	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts = new ContactPoint[0];
	}

	public class AudioSource : Component {
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, whatever loop says; in Unity it turns false when a clip
		/// that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Light : Component {
		public float intensity = 1f;
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}
}
