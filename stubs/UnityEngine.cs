// Stand-in for the Unity engine, a host these machines lack: only the members that src/ calls,
// as fields and plain bookkeeping, with no renderer and no physics engine. The example's host
// (example/Program.cs) runs the frames. What a player would see or hear prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		// Objects whose Destroy is due at a game time; the host removes them at the end of a frame.
		public static List<(float time, Object target)> pendingDestroys = new List<(float, Object)>();
		public virtual string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
			copy.components = source.components.Select(component => component.CloneFor(copy)).ToList();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object target, float seconds = 0) {
			pendingDestroys.Add((Time.time + seconds, target));
		}
	}

	public class GameObject : Object {
		// The objects of the loaded scene.
		public static List<GameObject> scene = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) {
			return scene.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		// Calls the method, private ones too, on each component that has it.
		public void SendMessage(string methodName, object value = null) {
			foreach (Component component in components.ToList()) {
				component.Receive(methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }

		internal Component CloneFor(GameObject owner) {
			Component clone = (Component)MemberwiseClone();
			clone.gameObject = owner;
			return clone;
		}

		internal void Receive(string methodName, object value) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// Coroutines waiting for a game time; the host resumes them.
		public static List<(float time, IEnumerator routine)> coroutines = new List<(float, IEnumerator)>();

		public void StartCoroutine(IEnumerator routine) { Resume(routine); }

		public static void Resume(IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				coroutines.Add((Time.time + (wait == null ? 0 : wait.seconds), routine));
			}
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum Space { World, Self }

	// Rotations are kept as Euler angles in degrees.
	public class Transform : Component {
		public Vector3 position;
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); } set { eulerAngles = value.euler; } }
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public void Rotate(Vector3 angles, Space relativeTo) { eulerAngles = eulerAngles + angles; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0, 1); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Quaternion {
		public Vector3 euler;
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(x, y, z) }; }
	}

	// Forces change the velocity at once (mass 1); the host moves the object by its velocity.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public void AddForce(Vector3 force) { velocity = velocity + force * Time.deltaTime; }
		public void AddRelativeForce(Vector3 force) { AddForce(force); }
	}

	// A box of the given size around the object, for Physics.Raycast.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision {
		public GameObject gameObject;
		public Collider collider;
	}

	// An animation plays for one second; playing it again meanwhile does not restart it.
	public class Animation : Component {
		string playing;
		float until;

		public void Play(string animation) {
			if (animation == playing && Time.time < until) return;
			playing = animation;
			until = Time.time + 1;
			Console.WriteLine("animation " + animation);
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Component {
		public AudioClip clip = new AudioClip();
		float until = -1;
		public bool isPlaying { get { return Time.time < until; } }

		public void Play() {
			until = Time.time + clip.length;
			Console.WriteLine("sound " + name);
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public enum KeyCode { A, D, W, S, LeftArrow, RightArrow, UpArrow, DownArrow, Space, Mouse0 }

	// The host sets what is held, what went down this frame, the tilt and the pointer.
	public static class Input {
		public static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static Vector3 acceleration, mousePosition;
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine("log " + message); }
	}

	// In memory, empty at start.
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) { return values.TryGetValue(key, out string value) ? value : ""; }
		public static int GetInt(string key) { return int.TryParse(GetString(key), out int value) ? value : 0; }
	}

	// Screen points have their origin at the top left, for the pointer as for the GUI.
	public static class Screen {
		public static int width = 800, height = 600;
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public class GUIStyle { }

	public class GUISkin {
		public GUIStyle button = new GUIStyle(), window = new GUIStyle();
		public GUIStyle GetStyle(string styleName) { return styleName == "button" ? button : styleName == "window" ? window : null; }
	}

	public class GUIContent {
		public string text, tooltip;
		public GUIContent(string text, string tooltip = "") { this.text = text; this.tooltip = tooltip; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	// Notes what each GUI pass drew; a button answers true when the host's click falls inside it.
	public static class GUI {
		public delegate void WindowFunction(int id);
		public static List<string> drawn = new List<string>();
		public static Vector3? click;

		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add("label " + text); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Label(position, content.text, style); }
		public static void DrawTexture(Rect position, Texture image) { drawn.Add("texture " + image.name); }
		public static bool Button(Rect position, string text, GUIStyle style = null) { return Button(position, new GUIContent(text), style); }

		public static bool Button(Rect position, GUIContent content, GUIStyle style) {
			drawn.Add("button " + content.text);
			return click.HasValue && position.Contains(click.Value);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) {
			drawn.Add("window " + text);
			func(id);
			return clientRect;
		}
	}

	public class GUITexture : Component {
		public Rect pixelInset;
	}

	public class Projector : Behaviour { }

	// A camera looking along +z, one world unit a screen point, with the screen's origin at its own x and y.
	public class Camera : Component {
		public static Camera main;

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray { origin = transform.position + position };
		}
	}

	// Looks along +z.
	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		// Hits the nearest active collider ahead whose box holds the ray's x and y; on a miss, hit is
		// left unwritten and keeps what it held, as the engine leaves it.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			System.Runtime.CompilerServices.Unsafe.SkipInit(out hit);
			foreach (GameObject o in GameObject.scene.Where(o => o.activeSelf).OrderBy(o => o.transform.position.z)) {
				Collider collider = o.GetComponent<Collider>();
				Vector3 p = o.transform.position;
				if (collider != null && p.z >= ray.origin.z && Math.Abs(p.x - ray.origin.x) <= collider.size.x / 2 && Math.Abs(p.y - ray.origin.y) <= collider.size.y / 2) {
					hit.collider = collider;
					return true;
				}
			}
			return false;
		}
	}

	public static class Application {
		// The level that the host loads at the end of the frame.
		public static int? levelToLoad;

		public static void LoadLevel(int index) {
			Console.WriteLine("level " + index);
			levelToLoad = index;
		}
	}
}
