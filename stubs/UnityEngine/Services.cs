// Stand-in for the Unity engine's services that the game scripts call: simulated time, scene
// loading, in-memory player prefs, the screen and device, HTTP through WWW, the on-screen keyboard,
// and the coroutine yield types. What a device would do (quit, open a link, vibrate) is recorded
// for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal bool done;
	}

	public static class Time
	{
		internal static double now;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return Engine.FrameStep * timeScale; } }
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static bool runInBackground;
		public static bool quit;
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>The index of the loaded scene in the host's list of scene names, or -1.</summary>
		public static int loadedLevel { get { return Engine.Levels.IndexOf(loadedLevelName); } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(index >= 0 && index < Engine.Levels.Count ? Engine.Levels[index] : loadedLevelName); }
		public static void Quit() { quit = true; }
		public static void OpenURL(string url) { openedURLs.Add(url); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft }

	public static class Screen
	{
		public static ScreenOrientation orientation = ScreenOrientation.Unknown;
		/// <summary>-1: the screen never sleeps; -2: the system's setting.</summary>
		public static int sleepTimeout = -2;
	}

	public static class Handheld
	{
		public static int vibrations;
		public static void Vibrate() { vibrations++; }
	}

	public static class SystemInfo
	{
		static string id;
		/// <summary>A stable id for this machine, made from its name.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return id ??= Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>A real HTTP GET, or POST of a form; a request that can't be made ends with error set.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal readonly Task task;
		public string text { get; private set; } = string.Empty;
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			task = Fetch(url, form);
			Engine.pendingRequests.Add(this);
		}

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await client.GetAsync(url).ConfigureAwait(false)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public enum TouchScreenKeyboardType { Default }

	/// <summary>The on-screen keyboard: the host types into the last one opened and closes it.</summary>
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard last;
		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return last = new TouchScreenKeyboard { text = text };
		}
	}
}
