// Plain stand-in for the Unity engine: time, input, saved settings, resources and the components that the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		public static float realtimeSinceStartup;
	}

	public static class Application
	{
		public static int targetFrameRate;
	}

	public enum KeyCode { C, H }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => UnityHost.keysDown.Contains(key);
	}

	// Kept in memory.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> items = new Dictionary<string, Object>();

		public static Object Load(string path) => items.TryGetValue(path, out var o) ? o : null;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Animation : Behaviour
	{
		public string playing;

		/// <summary>
		/// Records the name at once, with none of Unity's fade over time.
		/// </summary>
		public void CrossFade(string animation) => playing = animation;
	}

	public class AudioListener : Behaviour { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public List<AudioClip> played = new List<AudioClip>();

		/// <summary>
		/// Only adds the clip to played, a list Unity lacks; no sound is made.
		/// </summary>
		public void Play() => played.Add(clip);
		public void PlayOneShot(AudioClip oneShot) => played.Add(oneShot);
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}
}
