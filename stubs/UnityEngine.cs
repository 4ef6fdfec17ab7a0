// Stand-in for the Unity engine: runs frames, sends the message methods, does simple sphere physics and takes input from its host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
public struct Vector2 { public float x, y; }

public struct Vector3 {
	public float x, y, z;
	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 up => new Vector3 (0, 1, 0);
	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
	public static Vector3 operator - (Vector3 a) => a * -1;
	public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
	public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public float magnitude => MathF.Sqrt (Dot (this, this));
	public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3 ();
	public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp (t, 0, 1);
}

public struct Color {
	public float r, g, b, a;
	public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new Color (1, 1, 1);
	public static Color operator * (Color c, float f) => new Color (c.r * f, c.g * f, c.b * f, c.a * f);
}

public static class Mathf {
	public static int Clamp (int value, int min, int max) => Math.Clamp (value, min, max);
	/// <summary>
	/// Math.Clamp throws when min is above max, where Unity's Mathf.Clamp does not throw.
	/// </summary>
	public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);
	public static float Abs (float f) => Math.Abs (f);
}

public static class Random {
	static System.Random random = new System.Random ();
	public static void InitState (int seed) { random = new System.Random (seed); }
	public static int Range (int min, int max) => random.Next (min, max);
	public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	public static Vector3 onUnitSphere {
		get {
			float z = Range (-1f, 1f), angle = Range (0, 2 * MathF.PI), s = MathF.Sqrt (1 - z * z);
			return new Vector3 (s * MathF.Cos (angle), s * MathF.Sin (angle), z);
		}
	}
}

public static class Time {
	public static float deltaTime = 1 / 60f;
}

public enum KeyCode { W, A, S, D, Space, Escape }

// The host holds keys and the mouse; a press shows in GetKeyDown / GetMouseButtonDown for one frame
public static class Input {
	public static Vector3 mousePosition;
	static HashSet<KeyCode> held = new HashSet<KeyCode> (), down = new HashSet<KeyCode> ();
	static bool mouse, mouseBefore;

	public static void SetKey (KeyCode key, bool hold) {
		if (hold && held.Add (key))
			down.Add (key);
		if (!hold)
			held.Remove (key);
	}

	public static void SetMouse (bool hold) { mouse = hold; }

	public static bool GetKey (KeyCode key) => held.Contains (key);
	public static bool GetKeyDown (KeyCode key) => down.Contains (key);
	/// <summary>
	/// The button number is ignored, so every button reads as the one mouse state the host sets,
	/// unlike Unity where 0, 1 and 2 are separate buttons.
	/// </summary>
	public static bool GetMouseButton (int button) => mouse;
	public static bool GetMouseButtonDown (int button) => mouse && !mouseBefore;
	public static bool GetMouseButtonUp (int button) => !mouse && mouseBefore;

	internal static void EndFrame () {
		down.Clear ();
		mouseBefore = mouse;
	}
}

public class HideInInspector : Attribute {}

public class RequireComponent : Attribute {
	/// <summary>
	/// The type is ignored: adding a component here never adds the one it requires, as Unity does.
	/// </summary>
	public RequireComponent (Type type) {}
}

public class Object {
	public string name;

	/// <summary>
	/// Builds a new object from the builder named by the original's name instead of copying the
	/// original as Unity does, so a name with no builder throws.
	/// </summary>
	public static Object Instantiate (Object original) => Resources.builders [original.name] ();
	public static void Destroy (Object obj) { Engine.destroyed.Add (obj); }
	public static T FindObjectOfType<T> () where T : Component => Array.Find (FindObjectsOfType<T> (), c => true);

	public static T[] FindObjectsOfType<T> () where T : Component => Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToArray ();
}

public class GameObject : Object {
	/// <summary>
	/// Any string is taken as a tag here, where Unity throws for a tag that is not defined in the
	/// project.
	/// </summary>
	public string tag = "Untagged";
	public Transform transform;
	public bool activeSelf = true;
	internal List<Component> components = new List<Component> ();

	public GameObject (string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		Engine.objects.Add (this);
	}

	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	public static GameObject Find (string name) => Engine.objects.Find (o => o.name == name && o.activeInHierarchy);
	public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

	public T AddComponent<T> () where T : Component, new () {
		T c = new T { gameObject = this };
		components.Add (c);
		if (c is MonoBehaviour b)
			Engine.Send (b, "Awake");
		return c;
	}

	/// <summary>
	/// Sends no OnEnable or OnDisable, which Unity calls when an object's active state changes.
	/// </summary>
	public void SetActive (bool value) {
		activeSelf = value;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string tag { get => gameObject.tag; set => gameObject.tag = value; }
	public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	public T GetComponentInParent<T> () where T : Component => GetComponent<T> () ?? transform.parent?.GetComponentInParent<T> ();
}

public class MonoBehaviour : Component {
	public bool enabled = true;
	internal bool started;
}

// Children follow their parent's position only; scale is each object's own
public class Transform : Component {
	public Vector3 localScale = new Vector3 (1, 1, 1);
	Vector3 localPosition, forwardDirection = new Vector3 (0, 0, 1);
	Transform parentTransform;

	public Vector3 position {
		get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
		set => localPosition = parentTransform == null ? value : value - parentTransform.position;
	}

	public Transform parent {
		get => parentTransform;
		set { Vector3 p = position; parentTransform = value; position = p; }
	}

	public Vector3 forward { get => forwardDirection; set => forwardDirection = value.normalized; }
	public Vector3 right => Vector3.Cross (Vector3.up, forwardDirection).normalized;
	public Vector3 up => Vector3.Cross (forwardDirection, right);

	public void Rotate (Vector3 axis, float angle) {
		Vector3 k = axis.normalized, v = forwardDirection;
		float a = angle * MathF.PI / 180, cos = MathF.Cos (a);
		forward = v * cos + Vector3.Cross (k, v) * MathF.Sin (a) + k * (Vector3.Dot (k, v) * (1 - cos));
	}
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
}

// Orthographic: one world unit to one screen unit
public class Camera : Component {
	public Color backgroundColor;
	public static Camera main => Engine.objects.Find (o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera> ();
	public Ray ScreenPointToRay (Vector3 position) => new Ray (transform.position + transform.right * position.x + transform.up * position.y, transform.forward);
}

public static class RenderSettings {
	public static Color fogColor;
}

public class Material {
	public Color color;
}

public class MeshRenderer : Component {
	public Material material = new Material ();
}

public class AudioClip : Object {}

public class AudioSource : Component {
	public static List<AudioClip> played = new List<AudioClip> ();
	public float volume = 1;
	public void PlayOneShot (AudioClip clip) { played.Add (clip); }
}

public static class Application {
	public static bool quitCalled;
	public static void Quit () { quitCalled = true; }
}

public static class Resources {
	public static Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>> ();
	/// <summary>
	/// Always returns a bare object named by the path, where Unity gives null when nothing is at
	/// that path; Instantiate then only uses the name.
	/// </summary>
	public static Object Load (string path) => new Object { name = path };
}

public enum ForceMode { Force, Impulse }

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity;
	public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force) { velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime; }
	public void AddTorque (Vector3 torque) { angularVelocity += torque * Time.deltaTime; }
}

public class Collider : Component {
	public bool isTrigger;
}

public class SphereCollider : Collider {
	public float radius = 0.5f;
}

public class Collision {
	public Transform transform;
}

public struct RaycastHit {
	public Transform transform;
}

public static class Physics {
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

	static float Radius (SphereCollider c) => c.radius * Math.Max (c.transform.localScale.x, Math.Max (c.transform.localScale.y, c.transform.localScale.z));

	public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) {
		hitInfo = new RaycastHit ();
		foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider> ()) {
			Vector3 o = c.transform.position - ray.origin;
			float t = Vector3.Dot (o, ray.direction), r = Radius (c), hit = t - MathF.Sqrt (r * r - Vector3.Dot (o, o) + t * t);
			if (hit >= 0 && hit <= maxDistance) {
				maxDistance = hit;
				hitInfo.transform = c.transform;
			}
		}
		return hitInfo.transform != null;
	}

	internal static void Simulate () {
		// Bodies move only by their velocity, with no gravity, drag or mass, where Unity pulls
		// each Rigidbody down by default.
		foreach (Rigidbody b in Object.FindObjectsOfType<Rigidbody> ())
			b.transform.position += b.velocity * Time.deltaTime;

		var all = Array.ConvertAll (Object.FindObjectsOfType<SphereCollider> (), c => (c, p: c.transform.position, r: Radius (c), b: c.GetComponentInParent<Rigidbody> ()));
		var now = new HashSet<(Collider, Collider)> ();
		for (int i = 0; i < all.Length; i++)
			for (int j = i + 1; j < all.Length; j++) {
				var (one, two) = (all [i], all [j]);
				Vector3 d = two.p - one.p;
				float r = one.r + two.r;
				if (one.b == two.b || Vector3.Dot (d, d) > r * r)
					continue;
				bool enter = now.Add ((one.c, two.c)) && !touching.Contains ((one.c, two.c));
				// Triggers get only OnTriggerEnter, and no Exit message is sent for triggers or
				// collisions, where Unity also sends OnTriggerStay, OnTriggerExit and
				// OnCollisionExit.
				if (one.c.isTrigger || two.c.isTrigger) {
					if (enter) {
						Send (one.c, one.b, "OnTriggerEnter", two.c);
						Send (two.c, two.b, "OnTriggerEnter", one.c);
					}
					continue;
				}
				if (one.b == null)
					Land (two.b, two.r, d, r);
				else if (two.b == null)
					Land (one.b, one.r, -d, r);
				foreach (string message in enter ? new [] { "OnCollisionEnter", "OnCollisionStay" } : new [] { "OnCollisionStay" }) {
					Send (one.c, one.b, message, new Collision { transform = (two.b ?? (Component)two.c).transform });
					Send (two.c, two.b, message, new Collision { transform = (one.b ?? (Component)one.c).transform });
				}
			}
		touching = now;
	}

	// out to the surface of a collider with no Rigidbody, rolling over it
	static void Land (Rigidbody b, float radius, Vector3 outward, float distance) {
		Vector3 n = outward.normalized;
		b.transform.position += n * (distance - outward.magnitude);
		b.velocity = n * Math.Max (Vector3.Dot (b.velocity, n), 0) + Vector3.Cross (b.angularVelocity, n) * radius;
	}

	// to the collider's object and its Rigidbody's
	static void Send (Collider c, Rigidbody b, string message, object arg) {
		foreach (GameObject o in new [] { c.gameObject, (b ?? (Component)c).gameObject }.Distinct ())
			foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour> ().ToArray ())
				Engine.Send (m, message, arg);
	}
}

// The host's side: runs the frames of the loaded scene
public static class Engine {
	internal static List<GameObject> objects = new List<GameObject> ();
	internal static HashSet<Object> destroyed = new HashSet<Object> ();

	internal static void Send (MonoBehaviour b, string message, params object[] args) {
		try {
			b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, args);
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine (e.InnerException);
		}
	}

	static bool Gone (GameObject o) => destroyed.Contains (o) || o.transform.parent != null && Gone (o.transform.parent.gameObject);

	// One frame of 1/60 s: Start, FixedUpdate, physics, Update, LateUpdate, then a scene load, destroys and the input's edges
	public static void Frame () {
		foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour> ())
			if (b.enabled) {
				if (!b.started)
					Send (b, "Start");
				b.started = true;
				Send (b, "FixedUpdate");
			}
		Physics.Simulate ();
		foreach (string message in new [] { "Update", "LateUpdate" })
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour> ())
				if (b.enabled && b.started)
					Send (b, message);

		if (SceneManager.pending != null) {
			objects.Clear ();
			SceneManager.builders [SceneManager.pending] ();
			SceneManager.pending = null;
		}
		foreach (Object o in destroyed)
			if (o is Component c)
				c.gameObject.components.Remove (c);
		objects.RemoveAll (Gone);
		destroyed.Clear ();
		Input.EndFrame ();
	}
}
}

namespace UnityEngine.SceneManagement {
public static class SceneManager {
	public static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
	internal static string pending;
	public static void LoadScene (string sceneName) { pending = sceneName; }
}
}
