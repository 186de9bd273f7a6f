// Stand-in for UnityEngine (Unity engine) services: Time, Input, Screen, Application, Camera, Physics, colliders, Rigidbody, Debug, Gizmos, Sprite, TextAsset, PlayerPrefs
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30;
		public static int frameCount { get; internal set; }
		public static float time => frameCount * Step;
		/// <summary>
		/// deltaTime is fixed at 1/30 s and time is frameCount times that, unlike Unity, where both
		/// follow the real time between frames.
		/// </summary>
		public static float deltaTime => Step;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	// A key given by the host's `key K` is down during the next frame.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 720×1280 here, unlike Unity's Screen, which reports the actual
		/// window or display size.
		/// </summary>
		public static int width => 720;
		public static int height => 1280;
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				var p = Path.GetFullPath(string.IsNullOrEmpty(env) ? "save" : env);
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}

	// Screen points map one to one onto world x/y; the camera looks along +z from z = -10.
	public class Camera : Behaviour
	{
		static Camera s_Main;
		public static Camera main
		{
			get
			{
				if (s_Main == null)
				{
					var go = new GameObject("Main Camera");
					go.transform.position = new Vector3(0, 0, -10);
					s_Main = go.AddComponent<Camera>();
				}
				return s_Main;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x, p.y, transform.position.z + p.z);
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	// Rays against the enabled colliders of active scene objects.
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity)
		{
			var ray = new Ray(origin, direction);
			var hits = new List<RaycastHit>();
			foreach (var go in Scene.Live.Where(g => g.activeInHierarchy))
				foreach (var c in go.GetComponents<Collider>())
					if (c.enabled && c.bounds.IntersectRay(ray, out float d) && d <= maxDistance)
						hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
			// Hits come back sorted nearest first, unlike Unity's RaycastAll, whose order is not
			// guaranteed.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity)
		{
			var hits = RaycastAll(ray.origin, ray.direction, maxDistance);
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}
	}

	public class Collider : Behaviour
	{
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	// World box: centre = position + center, size = size × localScale.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get { var s = Vector3.Scale(size, transform.localScale); return new Bounds(transform.position + center, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
	}

	// No simulation: forces have no effect.
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public void AddForce(Vector3 force) { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
	}

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	// Kept in playerprefs.json under persistentDataPath, written at every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Data;
		static string s_Path;
		static Dictionary<string, string> Data
		{
			get
			{
				var p = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (p != s_Path) { s_Path = p; s_Data = File.Exists(p) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(p)) : new Dictionary<string, string>(); }
				return s_Data;
			}
		}
		static void Set(string key, string value) { Data[key] = value; File.WriteAllText(s_Path, JsonSerializer.Serialize(s_Data)); }
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
		public static void SetString(string key, string value) => Set(key, value);
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
	}
}
