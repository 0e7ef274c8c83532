// Stand-in for the Unity engine's services: time, input as the host sets it, saved settings,
// logging, screen, application, layers, the sound device (it prints what starts) and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
		public static float unscaledDeltaTime { get { return Engine.Step; } }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None, Return, Escape, Space, Menu, LeftArrow, RightArrow, UpArrow, DownArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static bool _mouse, _mouseDown, _mouseUp;
		public static Vector3 mousePosition;
		public static Vector3 acceleration;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool anyKeyDown { get { return down.Count > 0 || _mouseDown; } }
		/// <summary>
		/// Only button 0 is tracked here. Unity also reports buttons 1 and 2, which are always
		/// false in this stub.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && _mouse; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }
		/// <summary>
		/// Unity smooths Horizontal and also maps it to A and D. Here it is the raw arrow keys,
		/// giving -1, 0 or 1. Any other name, Vertical included, gives 0, where Unity throws for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName != "Horizontal") return 0;
			return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
		}

		/// <summary>The host's side: a key goes down or up before the next frame.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed) held.Remove(key);
		}
		public static void SetMouse(bool pressed)
		{
			if (pressed && !_mouse) _mouseDown = true;
			if (!pressed && _mouse) _mouseUp = true;
			_mouse = pressed;
		}
		internal static void EndFrame() { down.Clear(); _mouseDown = _mouseUp = false; }
		internal static void Clear() { held.Clear(); EndFrame(); _mouse = false; acceleration = mousePosition = Vector3.zero; }
	}

	/// <summary>Saved settings, kept in the file that PLAYERPREFS_FILE names (playerprefs.txt by default).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string _path;

		static Dictionary<string, string> values
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
				if (_values == null || path != _path)
				{
					_path = path;
					_values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) _values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return _values;
			}
		}

		static string Get(string key, string type)
		{
			string v;
			return values.TryGetValue(key, out v) && v.StartsWith(type) ? v.Substring(1) : null;
		}
		/// <summary>
		/// Every change rewrites the whole file at once, where Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, string type, string value) { values[key] = type + value; Save(); }

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static int GetInt(string key) { string v = Get(key, "i"); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { string v = Get(key, "f"); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return Get(key, "s") ?? ""; }
		public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
		/// <summary>
		/// Newlines become spaces so that each entry stays on one line of the file, while Unity
		/// stores the string as given.
		/// </summary>
		public static void SetString(string key, string value) { Set(key, "s", value.Replace("\n", " ")); }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in values) lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(_path, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum SystemLanguage { English }

	public static class Application
	{
		public static bool isEditor;
		/// <summary>
		/// Always English, where Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static int NameToLayer(string layerName) { return names.IndexOf(layerName); }
		/// <summary>The host's side: adds a user layer and gives its number.</summary>
		public static int AddLayer(string layerName) { if (!names.Contains(layerName)) names.Add(layerName); return NameToLayer(layerName); }
	}

	public class AudioClip : Object { }
	public class TextAsset : Object { }
	public class Camera : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		public void Play()
		{
			isPlaying = clip != null;
			if (isPlaying) Console.WriteLine("sound: " + clip.name + " on " + name + (loop ? " (loop)" : ""));
		}
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip != null) Console.WriteLine("sound: " + clip.name + " at " + position);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
	}

	/// <summary>Posts the form at once (the frame loop runs on simulated time); it counts as done from the next frame on.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		readonly int _frame = Time.frameCount;
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return Time.frameCount > _frame; } }

		public WWW(string url, WWWForm form)
		{
			text = "";
			try
			{
				HttpResponseMessage r = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = r.Content.ReadAsStringAsync().Result;
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}
		public void Dispose() { }
	}
}
