// Stand-in for the Qarth framework: singletons, EventSystem, Log, ResLoader, data and text helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Qarth
{
	public class TSingleton<T> where T : class, new()
	{
		private static T s_Instance;

		static TSingleton()
		{
			Player.Resetting += () => s_Instance = null;
		}

		public static T S => s_Instance ?? (s_Instance = new T());
	}

	public class TMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance;

		static TMonoSingleton()
		{
			Player.Resetting += () => s_Instance = null;
		}

		public static T S
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return s_Instance;
			}
		}
	}

	public class EventSystem : TSingleton<EventSystem>
	{
		public delegate void OnEvent(int key, params object[] param);

		private readonly Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

		private List<OnEvent> Get(object key)
		{
			int k = Convert.ToInt32(key);
			if (!m_Handlers.TryGetValue(k, out var list))
			{
				m_Handlers[k] = list = new List<OnEvent>();
			}
			return list;
		}

		public void Register(object key, OnEvent fun)
		{
			var list = Get(key);
			if (!list.Contains(fun))
			{
				list.Add(fun);
			}
		}

		public void UnRegister(object key, OnEvent fun) => Get(key).Remove(fun);

		public void Send(object key, params object[] param)
		{
			foreach (var fun in Get(key).ToArray())
			{
				fun(Convert.ToInt32(key), param);
			}
		}
	}

	public static class Log
	{
		public static void i(object msg) => Console.WriteLine(msg);
		public static void w(object msg) => Console.WriteLine("warning: " + msg);
		public static void e(object msg) => Console.WriteLine("error: " + msg);
	}

	public class ResLoader
	{
		public static ResLoader Allocate(string name, object listener = null) => new ResLoader();

		public UnityEngine.Object LoadSync(string name) => Resources.Load("Prefabs/" + name);
	}

	public class DataDirtyHandler
	{
		private bool m_IsDirty;

		public void SetDataDirty() => m_IsDirty = true;
		public bool IsDataDirty() => m_IsDirty;
		public void ResetDataDirty() => m_IsDirty = false;
	}

	public interface IEntityController
	{
		void Update();
		void Release();
		void Reset();
	}

	public static class StringHelper
	{
		// Below 1000 as is, then K, M, B, T, aa, ab...; about three significant digits, cut (not rounded).
		public static string MinifyFormat(this double value)
		{
			int unit = 0;
			while (Math.Abs(value) >= 1000 && unit < 200)
			{
				value /= 1000;
				unit++;
			}
			double abs = Math.Abs(value), scale = abs < 10 ? 100 : abs < 100 ? 10 : 1;
			value = Math.Sign(value) * Math.Floor(abs * scale + 1e-6) / scale;
			string suffix = unit < 5 ? new[] { "", "K", "M", "B", "T" }[unit]
				: "" + (char)('a' + (unit - 5) / 26) + (char)('a' + (unit - 5) % 26);
			return value.ToString("0.##", CultureInfo.InvariantCulture) + suffix;
		}
	}

	public static class RandomHelper
	{
		public static int Range(int min, int max) => UnityEngine.Random.Range(min, max);
	}

	public static class DateFormatHelper
	{
		public static string FormatTime(int seconds) => (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
	}

	public class DayCheckHelper
	{
		public bool newDay;

		public void Check()
		{
			string today = DateTime.Now.ToString("yyyyMMdd");
			newDay = PlayerPrefs.GetString("DayCheckHelper_LastDay", "") != today;
			PlayerPrefs.SetString("DayCheckHelper_LastDay", today);
		}
	}

	public static class MonoBehaviourExtension
	{
		public static void CallWithDelay(this MonoBehaviour mono, Action action, float delay = 0)
		{
			mono.StartCoroutine(Delay(action, delay));
		}

		private static IEnumerator Delay(Action action, float delay)
		{
			yield return delay > 0 ? new WaitForSeconds(delay) : null;
			action();
		}
	}

	public static class TDLanguageTable
	{
		private static Dictionary<string, string> s_Table;

		public static string Get(string key)
		{
			if (s_Table == null)
			{
				s_Table = new Dictionary<string, string>();
				foreach (string line in Resources.Load<TextAsset>("Config/Language").text.Split('\n'))
				{
					int i = line.IndexOf('=');
					if (i > 0)
					{
						s_Table[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
					}
				}
			}
			return s_Table.TryGetValue(key, out var value) ? value : key;
		}
	}
}
