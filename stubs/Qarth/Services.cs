// Stand-in for the Qarth framework's services: audio, sprites, ads, analytics, rating, mail, pools, touch input.
using System;
using System.Collections.Generic;
using System.IO;
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Qarth
{
	public class AudioMgr : TMonoSingleton<AudioMgr>
	{
		public bool isMusicEnable
		{
			get => PlayerPrefs.GetInt("music_enable", 1) == 1;
			set => PlayerPrefs.SetInt("music_enable", value ? 1 : 0);
		}

		public bool isSoundEnable
		{
			get => PlayerPrefs.GetInt("sound_enable", 1) == 1;
			set => PlayerPrefs.SetInt("sound_enable", value ? 1 : 0);
		}

		public void PlaySound(string name)
		{
			if (isSoundEnable)
			{
				Console.WriteLine("sound " + name);
			}
		}

		public void PlaySoundShoot(string name) => PlaySound(name);
	}

	public class SpriteLoader : TSingleton<SpriteLoader>
	{
		public Sprite GetSpriteByName(string name) => new Sprite { name = name };
	}

	public class AdsMgrExtend : TSingleton<AdsMgrExtend>
	{
		public static bool AdsAvailable = true;

		static AdsMgrExtend()
		{
			Player.Resetting += () => AdsAvailable = true;
		}

		public bool AdsIsReadyByName(string name = null)
		{
			Console.WriteLine("ad ready " + AdsAvailable);
			return AdsAvailable;
		}

		public bool CheckAdsIsReady(string name = null) => AdsIsReadyByName(name);
	}

	public class AdDisplayer
	{
		private Action<bool, bool, bool, string> m_Callback;

		public static AdDisplayer Builder() => new AdDisplayer();
		public AdDisplayer SetForceShow(bool force) => this;
		public AdDisplayer SetPlacementID(string id) => this;

		public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, bool, string> callback)
		{
			m_Callback = callback;
			return this;
		}

		// Shown and rewarded while ads are available.
		public void Show(string name)
		{
			Console.WriteLine("ad " + name);
			bool ok = AdsMgrExtend.AdsAvailable;
			m_Callback?.Invoke(ok, ok, false, name);
		}
	}

	public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
	{
		public void CustomEvent(params object[] args) => Console.WriteLine("analytics " + string.Join(" ", args));
	}

	public class RateMgr : TMonoSingleton<RateMgr>
	{
		public void RequestReview() => Console.WriteLine("review requested");
	}

	public class MailMgr : TSingleton<MailMgr>
	{
		public void SendFeedbackMail(string from, string to, string content)
		{
			File.AppendAllText(Path.Combine(Application.persistentDataPath, "outbox.txt"), "from " + from + " to " + to + ": " + content + "\n");
			Console.WriteLine("mail sent");
		}
	}

	// Pools of scene clones: Allocate reuses a recycled clone or makes one (of `Prefabs/<name>` for an unknown pool).
	public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
	{
		private class Pool
		{
			public GameObject prefab;
			public int max = int.MaxValue;
			public readonly Stack<GameObject> free = new Stack<GameObject>();
		}

		private readonly Dictionary<string, Pool> m_Pools = new Dictionary<string, Pool>();

		private Pool Get(string name)
		{
			if (!m_Pools.TryGetValue(name, out var pool))
			{
				m_Pools[name] = pool = new Pool { prefab = Resources.Load<GameObject>("Prefabs/" + name) };
			}
			return pool;
		}

		public void AddPool(string name, GameObject prefab, int maxCount, int initCount)
		{
			m_Pools[name] = new Pool { prefab = prefab, max = maxCount };
			for (int i = 0; i < initCount; i++)
			{
				Recycle(Allocate(name));
			}
		}

		public GameObject Allocate(string name)
		{
			var pool = Get(name);
			GameObject go = pool.free.Count > 0 ? pool.free.Pop() : Instantiate(pool.prefab, transform);
			go.name = name;
			go.SetActive(true);
			return go;
		}

		public void Recycle(GameObject go)
		{
			var pool = Get(go.name);
			if (pool.free.Count >= pool.max)
			{
				Destroy(go);
				return;
			}
			go.SetActive(false);
			go.transform.SetParent(transform, false);
			pool.free.Push(go);
		}
	}

	public class UILoader : TSingleton<UILoader>
	{
		public GameObject Allocate(string prefabName) => TMonoSingleton<GameObjectPoolMgr>.S.Allocate(prefabName);

		public void RecycleObj(GameObject go) => TMonoSingleton<GameObjectPoolMgr>.S.Recycle(go);
	}

	public interface IInputObserver
	{
		void On_TouchStart(Gesture gesture);
		void On_TouchDown(Gesture gesture);
		void On_TouchUp(Gesture gesture);
		void On_Swipe(Gesture gesture);
		void On_Drag(Gesture gesture, bool isTouchStartFromUI);
		void On_LongTap(Gesture gesture);
	}

	public class InputMgr : TSingleton<InputMgr>
	{
		private readonly List<IInputObserver> m_Observers = new List<IInputObserver>();

		public InputMgr()
		{
			EasyTouch.On_TouchStart += g => Each(o => o.On_TouchStart(g));
			EasyTouch.On_TouchUp += g => Each(o => o.On_TouchUp(g));
		}

		public void AddTouchObserver(IInputObserver observer)
		{
			if (!m_Observers.Contains(observer))
			{
				m_Observers.Add(observer);
			}
		}

		public void RemoveTouchObserver(IInputObserver observer)
		{
			m_Observers.Remove(observer);
		}

		private void Each(Action<IInputObserver> action)
		{
			foreach (var o in m_Observers.ToArray())
			{
				action(o);
			}
		}
	}
}
