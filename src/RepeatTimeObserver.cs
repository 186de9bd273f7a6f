using System;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// A time observer that never finishes: runs its action every interval and when the app pauses.
	/// </summary>
	public class RepeatTimeObserver : ITimeObserver
	{
		private int m_Interval;
		private Action m_Action;

		public RepeatTimeObserver(int interval, Action action)
		{
			m_Interval = interval;
			m_Action = action;
		}

		public int GetTickCount() { return 0; }
		public int GetTickInterval() { return m_Interval; }
		public int GetTotalSeconds() { return int.MaxValue; }
		public void OnStart() { }
		public void OnTick(int count) { m_Action(); }
		public void OnFinished() { }
		public void OnPause() { m_Action(); }
		public void OnResume() { }
		public bool ShouldRemoveWhenAreaChanged() { return false; }
	}
}
