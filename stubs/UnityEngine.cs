// Stand-in for the Unity engine (its 4.x API), which cannot be had here: only the members that
// src/, the example and the tests call, written from those calls. Engine.cs holds its frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>Takes effect at the end of the frame, with the object's children.</summary>
		public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
		public static T[] FindObjectsOfType<T>() where T : Component => Engine.objects.SelectMany(o => o.components.OfType<T>()).ToArray();

		// A destroyed object compares equal to null, as the engine's objects do.
		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object b && this == b;
		public override int GetHashCode() => base.GetHashCode();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

		/// <summary>Calls the method of that name, private ones too, on each script of the object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no script answers is dropped silently here, where Unity by default
			// logs an error for it.
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				Invoke(script, methodName, value);
		}

		/// <summary>Calls the method with or without its parameter, as it is written.</summary>
		internal static void Invoke(MonoBehaviour script, string methodName, object value)
		{
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Transform parent { set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); } }
		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { internal bool started; }
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// The camera's enabled flag is not checked here, where Unity returns only an enabled
		/// camera.
		/// </summary>
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}
	public class Collider : Behaviour { public bool isTrigger; }
	public class BoxCollider : Collider { public Vector3 size = new Vector3(1, 1, 1); }
	public class Collision
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}
	// Only the one mode the scripts use.
	public enum ForceMode { VelocityChange }
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
	}
	public class SpriteRenderer : Component { public Color color = new Color(1, 1, 1, 1); }
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) => floats[name] = value;
	}
	public class GUIText : Behaviour { }
	public class HideInInspectorAttribute : Attribute { }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public void Normalize() => this = magnitude > 1e-5f ? this * (1 / magnitude) : zero;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color operator -(Color c, Color d) => new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString() => $"(x:{x}, y:{y}, width:{width}, height:{height})";
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		/// <summary>
		/// The seed restarts System.Random, so the numbers drawn differ from Unity's for the same
		/// seed.
		/// </summary>
		public static int seed { set => generator = new System.Random(value); }
		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	/// <summary>
	/// Fixed at one step of 0.02 s, where Unity's deltaTime follows the real frame time.
	/// </summary>
	public static class Time { public static float deltaTime => Engine.step; }
	public static class Debug { public static void Log(object message) => Engine.log.Add(message.ToString()); }
	public static class Screen
	{
		/// <summary>
		/// Fixed sizes, where Unity reports the real screen.
		/// </summary>
		public static int width => 800;
		public static int height => 600;
	}

	public enum KeyCode { Backspace, Return, Escape, Space = ' ', UpArrow, A = 'a', B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.lastKeys.Contains(key);
		public static bool anyKeyDown => Engine.keys.Any(k => !Engine.lastKeys.Contains(k));
		public static string inputString => Engine.typed;
		/// <summary>
		/// Only the left button exists here; any other button reads as not held.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && Engine.mouseHeld;
		public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out float value) ? value : 0;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
	}

	public static class Application
	{
		public static int loadedLevel => Engine.loadedLevel;
		public static void LoadLevel(int index) => Engine.pendingLoad = () => Engine.Load(index);
		public static void LoadLevel(string name) => Engine.pendingLoad = () => Engine.Load(name);
	}

	public class GUIStyle { public static GUIStyle none { get; } = new GUIStyle(); }

	public static class GUI
	{
		public static void Box(Rect position, string text) => Engine.controls.Add((text, position));
		/// <summary>
		/// The style is ignored here.
		/// </summary>
		public static void Box(Rect position, string text, GUIStyle style) => Box(position, text);
		/// <summary>True when the host's click of this frame lies in the button.</summary>
		public static bool Button(Rect position, string text)
		{
			Box(position, text);
			return Engine.click.HasValue && position.Contains(Engine.click.Value);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}
}
