// Stand-in for the Unity engine (UnityEngine): input, screen, application, device, save store,
// logging and the web request. Input is fed by the player's typed commands (Player.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 480;
		public static int height = 720;
	}

	public static class Input
	{
		internal static bool mouseDown;
		internal static bool mouseHeld;
		internal static bool mouseUp;
		internal static bool escapeDown;
		internal static bool escapeUp;

		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && escapeDown;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return key == KeyCode.Escape && escapeUp;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;

		// The device's own rate until a screen sets one.
		public static int targetFrameRate = 30;

		public static void LoadLevelAdditive(string name)
		{
			Player.levelQueue.Add(new KeyValuePair<string, bool>(name, true));
		}

		public static void LoadLevel(string name)
		{
			Player.levelQueue.Add(new KeyValuePair<string, bool>(name, false));
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("[device] vibrate");
		}
	}

	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>Saved to PlayerPrefs.txt in the working directory, one key=value a line.</summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FileName))
					{
						foreach (string line in File.ReadAllLines(FileName))
						{
							int separator = line.IndexOf('=');
							if (separator > 0)
							{
								values[line.Substring(0, separator)] = line.Substring(separator + 1);
							}
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return HasKey(key) && int.TryParse(Values[key], out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
		}

		public static string GetString(string key, string defaultValue)
		{
			return HasKey(key) ? Values[key] : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(FileName, lines);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A real HTTP GET through the framework's client, which honours HTTP_PROXY. It is done when the
	/// coroutine that yields it resumes on the next frame; on failure text is empty and error set.
	/// </summary>
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public byte[] bytes = new byte[0];
		public string text = "";
		public string error;

		public WWW(string url)
		{
			try
			{
				HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (response.IsSuccessStatusCode)
				{
					text = System.Text.Encoding.UTF8.GetString(bytes);
				}
				else
				{
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
					bytes = new byte[0];
				}
			}
			catch (Exception e)
			{
				bytes = new byte[0];
				error = e.Message;
			}
		}

		/// <summary>The downloaded image, or null when the bytes are not one.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D image = new Texture2D(0, 0);
				return image.LoadImage(bytes) ? image : null;
			}
		}
	}
}
