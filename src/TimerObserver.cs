/*
 * Implements ITimeObserver as a countdown with a fixed one-second interval: each OnTick adds one
 * to m_TickCount, GetTickCount reports it against m_TotalSec, and OnFinished calls the stored
 * action. The four subclasses only add distinct types that share this logic.
 */
using System;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Counts totalSec seconds on TimeUpdateMgr, then runs the finish action. SetTotalSec re-arms it
	/// for its next AddObserver.
	/// </summary>
	public class TimerObserver : ITimeObserver
	{
		private int m_TotalSec;
		private int m_TickCount;
		private Action m_OnFinishAction;

		public TimerObserver(int totalSec)
		{
			m_TotalSec = totalSec;
		}

		public void SetTotalSec(int totalSec)
		{
			m_TotalSec = totalSec;
			m_TickCount = 0;
		}

		public void SetOnFinishAction(Action action)
		{
			m_OnFinishAction = action;
		}

		public int GetTickCount() { return m_TickCount; }
		public int GetTickInterval() { return 1; }
		public int GetTotalSeconds() { return m_TotalSec; }
		public void OnStart() { }
		/// <summary>
		/// The passed count is ignored; the observer keeps its own, and only SetTotalSec clears it.
		/// </summary>
		public void OnTick(int count) { m_TickCount++; }
		/// <summary>
		/// There is no null check, so SetOnFinishAction must be called before the timer can finish.
		/// </summary>
		public void OnFinished() { m_OnFinishAction(); }
		public void OnPause() { }
		public void OnResume() { }
		public bool ShouldRemoveWhenAreaChanged() { return false; }
	}

	public class BoostSpeedTimerObserver : TimerObserver { public BoostSpeedTimerObserver(int totalSec) : base(totalSec) { } }
	public class BoostValueTimerObserver : TimerObserver { public BoostValueTimerObserver(int totalSec) : base(totalSec) { } }
	public class BoostCriticTimerObserver : TimerObserver { public BoostCriticTimerObserver(int totalSec) : base(totalSec) { } }
	public class FlyBoxTimerObserver : TimerObserver { public FlyBoxTimerObserver(int totalSec) : base(totalSec) { } }
}
