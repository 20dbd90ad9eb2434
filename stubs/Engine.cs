// Stand-in for the Unity engine's frame loop and scene loading, for the host (the example and the
// tests): the host registers its scenes, sets the player's input for the next frame, runs frames
// and reads what the frame drew, logged and loaded. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>One fixed step a frame, in seconds.</summary>
		public const float step = 0.02f;
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static int loadedLevel;
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static Action pendingLoad;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// What the host sets: keys and the left button stay held until it lets them go; the text
		// typed, the mouse axes and the click count for the next frame alone.
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		public static string typed = "";
		public static bool mouseHeld;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3? click;

		// What the host reads: the GUI controls of the last frame, the lines logged, the levels loaded.
		public static readonly List<(string text, Rect rect)> controls = new List<(string, Rect)>();
		public static readonly List<string> log = new List<string>();
		public static readonly List<string> loads = new List<string>();

		public static void Load(int index) => Load(index, index.ToString());
		public static void Load(string name) => Load(scenes.FindIndex(s => s.name == name), name);

		/// <summary>Builds the scene afresh in place of the current one; an unknown one is logged.</summary>
		static void Load(int index, string asked)
		{
			if (index < 0 || index >= scenes.Count)
			{
				Debug.Log($"Level '{asked}' couldn't be loaded because it is not in the build");
				return;
			}
			foreach (GameObject obj in objects)
				Kill(obj);
			objects.Clear();
			touching.Clear();
			loadedLevel = index;
			loads.Add($"{index} {scenes[index].name}");
			scenes[index].build();
		}

		public static void Frame()
		{
			List<MonoBehaviour> scripts = Object.FindObjectsOfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started))
			{
				script.started = true;
				GameObject.Invoke(script, "Start", null);
			}
			scripts.ForEach(s => GameObject.Invoke(s, "FixedUpdate", null));
			Physics();
			scripts.ForEach(s => GameObject.Invoke(s, "Update", null));
			controls.Clear();
			scripts.ForEach(s => GameObject.Invoke(s, "OnGUI", null));

			doomed.ForEach(Kill);
			doomed.Clear();
			objects.RemoveAll(o => o.destroyed);
			lastKeys = new HashSet<KeyCode>(keys);
			typed = "";
			axes.Clear();
			click = null;
			Action load = pendingLoad;
			pendingLoad = null;
			load?.Invoke();
		}

		static void Kill(GameObject obj)
		{
			obj.destroyed = true;
			obj.components.ForEach(c => c.destroyed = true);
			obj.transform.children.ForEach(t => Kill(t.gameObject));
		}

		/// <summary>
		/// Moves each rigidbody by its velocity, slowed by its drag; two enabled colliders that start
		/// to overlap, one at least with a rigidbody, get OnTriggerEnter when either is a trigger,
		/// else OnCollisionEnter.
		/// </summary>
		static void Physics()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				body.velocity = body.velocity * Math.Max(0f, 1 - body.drag * step);
				body.transform.position += body.velocity * step;
			}
			List<BoxCollider> colliders = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider a = colliders[i], b = colliders[j];
					if (a.rigidbody is null && b.rigidbody is null || !Overlap(a, b) || !now.Add((a, b)) || touching.Contains((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
					else
					{
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			touching = now;
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 gap = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
			return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
		}
	}
}
