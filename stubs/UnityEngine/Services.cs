// Part of the stand-in for the Unity engine (UnityEngine): the engine's static services, with only the
// members that the game's scripts call and those that the example needs to do Unity's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		// The nearest collider along the ray on an active object, skipping layer 2 (Ignore Raycast).
		// A collider is the box around its object's position, |localScale.x| wide and |localScale.z| high.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject go in Player.objects) {
				Collider c = (Collider)go.GetComponent(typeof(Collider));
				if (c == null || !go.active || go.layer == 2)
					continue;
				Transform t = go.transform;
				float distance = (t.position.z - ray.origin.z) / ray.direction.z;
				float x = ray.origin.x + ray.direction.x * distance;
				float y = ray.origin.y + ray.direction.y * distance;
				if (distance >= 0 && distance < nearest
				    && Math.Abs(x - t.position.x) <= Math.Abs(t.localScale.x) / 2
				    && Math.Abs(y - t.position.y) <= Math.Abs(t.localScale.z) / 2) {
					nearest = distance;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class Input
	{
		internal static bool down, held, up;
		internal static KeyCode? key_up;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return key_up == key;
		}
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static ScreenOrientation orientation { get { return ScreenOrientation.Portrait; } }
	}

	public static class Time
	{
		public static float deltaTime { get { return Player.STEP; } }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// The maximum is excluded.
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}

		// The maximum is included.
		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);

		// Remembered for the frame (nothing is rendered), with the alpha clamped as drawing does.
		public static void DrawTexture(Rect position, Texture2D image)
		{
			Player.drawn.Add(new Player.Drawn { texture = image, rect = position, alpha = Math.Min(Math.Max(color.a, 0), 1) });
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		// The player ends after this frame.
		public static void Quit()
		{
			Player.quit = true;
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// Japanese when the process's language (LANG) is Japanese.
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(1, 1, 1, 1);
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Resources
	{
		// The game's Resources folder, copied beside the program by the build.
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// Makes an object an asset (a prefab) at a path: it leaves the scene.
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject)
				Player.Remove((GameObject)asset);
		}

		// A registered prefab, or a Texture2D named by its path for an image file; else null.
		public static Object Load(string path)
		{
			Object asset;
			if (!assets.TryGetValue(path, out asset)) {
				if (File.Exists(Path.Combine(root, path + ".png")))
					asset = new Texture2D(path);
				assets[path] = asset;
			}
			return asset;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	// Kept in a plain text file, one KEY=value a line.
	public static class PlayerPrefs
	{
		static string file = "playerprefs.txt";
		static Dictionary<string, string> values;

		// The saved-progress file: setting it reads it anew.
		public static string path {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file)) {
							int eq = line.IndexOf('=');
							if (eq > 0)
								values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(GetString(key), out value) ? value : 0;
		}

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : "";
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void Save()
		{
			File.WriteAllLines(file, Values.OrderBy(v => v.Key, StringComparer.Ordinal).Select(v => v.Key + "=" + v.Value));
		}
	}
}
