// Plain stand-in for the Unity engine: the host's side, which Unity itself does and the example and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		static List<(IEnumerator routine, int frame, float until)> routines = new List<(IEnumerator, int, float)>();
		static int frameCount;
		static float time;

		// The object is then no part of the scene.
		public static void AddResource(string path, GameObject prefab)
		{
			Resources.items[path] = prefab;
			Remove(prefab);
		}

		static void Remove(GameObject g)
		{
			scene.Remove(g);
			g.transform.children.ForEach(c => Remove(c.gameObject));
		}

		// Down for the next frame.
		public static void PressKey(KeyCode key) => keysNext.Add(key);

		public static void ClearScene()
		{
			scene.Clear();
			Resources.items.Clear();
			routines.Clear();
			keysNext.Clear();
			frameCount = 0;
			time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
		}

		public static void Frame(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			keysDown = keysNext;
			keysNext = new HashSet<KeyCode>();
			scene.Where(g => g.transform.parent == null).ToList().ForEach(Wake);
			foreach (var b in Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled && b.started))
			{
				Call(b, "Update");
			}
			foreach (var r in routines.Where(r => r.frame < frameCount && r.until <= time).ToList())
			{
				routines.Remove(r);
				Step(r.routine);
			}
		}

		public static void Run(float seconds, float frame = 0.02f)
		{
			for (float t = 0; t < seconds; t += frame)
			{
				Frame(frame);
			}
		}

		// Awake once, when the object is first active in the hierarchy.
		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy)
			{
				return;
			}
			foreach (var b in g.components.OfType<Behaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			g.transform.children.ToList().ForEach(c => Wake(c.gameObject));
		}

		// yield null waits for the next frame, WaitForSeconds for that much scaled time.
		internal static void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((routine, frameCount, time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
			}
		}

		internal static bool Call(object target, string method, object value = null)
		{
			var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			return m != null;
		}
	}
}
