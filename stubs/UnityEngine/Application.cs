// Stand-in for Unity's Application, Screen, Cursor, Time, Debug, PlayerPrefs, JsonUtility and the
// script attributes. PlayerPrefs persist in a file in the data folder the host names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		internal static bool quit;

		public static int targetFrameRate { get; set; } = -1;
		public static string version => "1.0";
		public static string persistentDataPath { get; private set; } = "";
		public static string dataPath { get; private set; } = "";

		/// <summary>
		/// Only sets a flag so that RunFrame answers false from then on; Unity shuts the player
		/// down instead.
		/// </summary>
		public static void Quit() => quit = true;

		internal static void Reset(string dataFolder)
		{
			quit = false;
			persistentDataPath = Path.GetFullPath(dataFolder);
			dataPath = Path.Combine(persistentDataPath, "Data");
			Directory.CreateDirectory(persistentDataPath);
			Screen.SetResolution(640, 480, false, 60);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 480;
		public static bool fullScreen { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class Time
	{
		public const float FrameTime = 1f / 60f;

		public static int frameCount { get; internal set; }
		/// <summary>
		/// Advances a fixed 1/60 s per counted frame, so frame 90 reads 1.5 s whatever real time
		/// has passed, whereas Unity measures scaled time since startup.
		/// </summary>
		public static float time => frameCount * FrameTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		internal static void Load()
		{
			values = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
				: new Dictionary<string, string>();
		}

		public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";

		public static void SetString(string key, string value)
		{
			values[key] = value;
			// Writes the file on every set, whereas Unity writes PlayerPrefs to disk only on
			// PlayerPrefs.Save or when the application quits.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
	}

	/// <summary>Public fields of [Serializable] classes to and from JSON.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
	}

	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeLoadType loadType { get; }

		public RuntimeInitializeOnLoadMethodAttribute() : this(RuntimeInitializeLoadType.AfterSceneLoad) { }

		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
	}
}
