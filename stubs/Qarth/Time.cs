// Stand-in for the Qarth framework's timers: TimeUpdateMgr, ITimeObserver, OfflineTimeMgr.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
	public interface ITimeObserver
	{
		int GetTickCount();
		int GetTickInterval();
		int GetTotalSeconds();
		void OnStart();
		void OnTick(int count);
		void OnFinished();
		void OnPause();
		void OnResume();
		bool ShouldRemoveWhenAreaChanged();
	}

	public class TimeUpdateMgr : TSingleton<TimeUpdateMgr>
	{
		private class Entry
		{
			public ITimeObserver observer;
			public float time;
			public int count;
		}

		private readonly List<Entry> m_Entries = new List<Entry>();
		private TimeUpdateDriver m_Driver;

		public void AddObserver(ITimeObserver observer)
		{
			if (m_Entries.Exists(e => e.observer == observer))
			{
				return;
			}
			if (m_Driver == null)
			{
				m_Driver = new GameObject("TimeUpdateMgr").AddComponent<TimeUpdateDriver>();
			}
			m_Entries.Add(new Entry { observer = observer });
			observer.OnStart();
		}

		public void RemoveObserver(ITimeObserver observer) => m_Entries.RemoveAll(e => e.observer == observer);

		// OnTick every GetTickInterval() s of game time; once GetTickCount() >= GetTotalSeconds(), removal then OnFinished.
		internal void Tick(float deltaTime)
		{
			foreach (var e in m_Entries.ToArray())
			{
				e.time += deltaTime;
				while (e.time >= e.observer.GetTickInterval() && m_Entries.Contains(e))
				{
					e.time -= e.observer.GetTickInterval();
					e.observer.OnTick(++e.count);
					if (e.observer.GetTickCount() >= e.observer.GetTotalSeconds() && m_Entries.Remove(e))
					{
						e.observer.OnFinished();
					}
				}
			}
		}

		internal void OnPause(bool pause)
		{
			TSingleton<OfflineTimeMgr>.S.OnPause(pause);
			foreach (var e in m_Entries.ToArray())
			{
				if (pause)
				{
					e.observer.OnPause();
				}
				else
				{
					e.observer.OnResume();
				}
			}
		}
	}

	public class TimeUpdateDriver : MonoBehaviour
	{
		private void Update() => TSingleton<TimeUpdateMgr>.S.Tick(Time.deltaTime);

		private void OnApplicationPause(bool pause) => TSingleton<TimeUpdateMgr>.S.OnPause(pause);
	}

	public class OfflineTimeMgr : TSingleton<OfflineTimeMgr>
	{
		private DateTime m_PauseTime;
		private int m_OfflineSeconds;

		internal void OnPause(bool pause)
		{
			if (pause)
			{
				m_PauseTime = DateTime.Now;
			}
			else
			{
				m_OfflineSeconds = (int)(DateTime.Now - m_PauseTime).TotalSeconds;
			}
		}

		public int GetOfflineSecondsInInt() => m_OfflineSeconds;
	}
}
