// Stand-in for Unity's player: the frame loop and the console commands that play the game
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Player
	{
		public static event Action Resetting;
		const string Usage = "usage: wait S | tap [X Y] | click PATH | type PATH TEXT | key K | pause S | show [PATH] | quit";

		public static void Run(TextReader input)
		{
			string line;
			Frame();
			while ((line = input.ReadLine()) != null)
				if (!Execute(line)) return;
			Quit();
		}

		public static bool Execute(string line)
		{
			var w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			var arg = w.Length > 1 ? w[1].Trim() : "";
			try
			{
				switch (w.FirstOrDefault() ?? "")
				{
					case "": break;
					case "wait": Wait(Num(arg)); break;
					case "tap":
						var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
						EasyTouch.Tap(xy.Length == 2 ? new Vector2(Num(xy[0]), Num(xy[1])) : new Vector2(360, 640));
						Frame();
						break;
					case "click": Click(arg); Frame(); break;
					case "type":
						var pt = arg.Split(' ', 2);
						var go = Get(pt[0]);
						if (go == null) break;
						var text = pt.Length > 1 ? pt[1] : "";
						if (go.GetComponent<Text>() is Text t) t.text = text;
						else Console.WriteLine("no text at " + pt[0]);
						break;
					case "key": Input.s_Down.Add(Enum.Parse<KeyCode>(arg, true)); Frame(); break;
					case "pause":
						Send("OnApplicationPause", true);
						System.Threading.Thread.Sleep((int)(Num(arg) * 1000));
						Send("OnApplicationPause", false);
						break;
					case "show": Show(arg); break;
					case "quit": Quit(); return false;
					default: Console.WriteLine(Usage); break;
				}
			}
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
		static GameObject Get(string path)
		{
			var go = Scene.Find(path, false);
			if (go == null) Console.WriteLine("not found: " + path);
			return go;
		}
		static bool Live(MonoBehaviour b) => !b.m_Dead && b.m_Awake && b.isActiveAndEnabled && b.gameObject.InScene;
		static void Send(string message, params object[] args)
		{
			foreach (var b in Scene.s_Behaviours.ToArray()) if (Live(b)) Scene.Call(b, message, args);
		}
		static void Quit() => Send("OnApplicationQuit");

		// Press and release: pointer handlers, then the Button/Toggle click; refused when inactive or not interactable.
		static void Click(string path)
		{
			var go = Get(path);
			if (go == null) return;
			if (!go.activeInHierarchy) { Console.WriteLine("refused: " + path + " is inactive"); return; }
			if (go.GetComponent<Selectable>() is Selectable s && !s.interactable) { Console.WriteLine("refused: " + path + " is not interactable"); return; }
			var e = new PointerEventData();
			bool On(object h) => !(h is Behaviour b) || b.isActiveAndEnabled;
			foreach (var h in go.GetComponents<IPointerDownHandler>().Where(On)) h.OnPointerDown(e);
			foreach (var h in go.GetComponents<IPointerUpHandler>().Where(On)) h.OnPointerUp(e);
			foreach (var h in go.GetComponents<IPointerClickHandler>().Where(On)) h.OnPointerClick(e);
		}

		// The active hierarchy under PATH, or under each open panel (the active children of UIRoot).
		static void Show(string path)
		{
			if (path != "") { if (Get(path) is GameObject go) Print(go, 0); return; }
			var root = Scene.Find("UIRoot", false);
			foreach (var g in root != null ? root.transform.m_Children.Select(t => t.gameObject) : Scene.Live.Where(g => g.transform.m_Parent is null))
				if (g.m_Active) Print(g, 0);
		}
		static void Print(GameObject go, int depth)
		{
			var sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
			if (!go.activeInHierarchy) sb.Append(" (inactive)");
			if (go.transform.localScale == Vector3.zero) sb.Append(" (scale 0)");
			foreach (var c in go.m_Components) sb.Append(c.Describe());
			Console.WriteLine(sb);
			foreach (var t in go.transform.m_Children)
				if (t.gameObject.m_Active) Print(t.gameObject, depth + 1);
		}

		// One frame: Start for new behaviours, Update, coroutines, FixedUpdate, then the frame's destroys.
		public static void Frame()
		{
			Time.frameCount++;
			var all = Scene.s_Behaviours.ToArray();
			foreach (var b in all)
				if (!b.m_Started && Live(b))
				{
					b.m_Started = true;
					Scene.Call(b, "Start");
				}
			foreach (var b in all) if (b.m_Started && Live(b)) Scene.Call(b, "Update");
			Scene.StepCoroutines();
			// FixedUpdate runs once per frame, after Update and coroutines, unlike Unity, which
			// runs it on its own fixed timestep ahead of Update.
			foreach (var b in all) if (b.m_Started && Live(b)) Scene.Call(b, "FixedUpdate");
			Scene.EndFrame();
			Input.s_Down.Clear();
		}

		public static void Wait(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / Time.Step - 1e-3); n > 0; n--) Frame();
		}

		// Tests' fresh start.
		public static void Reset()
		{
			foreach (var g in Scene.Live) Scene.DestroyNow(g);
			Scene.s_Coroutines.Clear();
			Scene.s_Doomed.Clear();
			Scene.Compact();
			Time.frameCount = 0;
			// A fixed seed makes each reset replay the same random numbers, unlike Unity, where a
			// new player session starts from a different seed.
			Random.InitState(12345);
			Input.s_Down.Clear();
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N")));
			EasyTouch.Clear();
			Resetting?.Invoke();
		}
	}
}
