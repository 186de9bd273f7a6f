/*
 * An ITimeObserver with a one-second tick interval whose callbacks all do nothing. Its tick and
 * total counts are never assigned, so both report their default of zero.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class WheelTimeObserver : ITimeObserver
    {
        private int m_TickCount;
        private int m_TotalCount;

        public int GetTickCount()
        {
            return m_TickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTotalSeconds()
        {
            return m_TotalCount;
        }

        public void OnFinished()
        {
        }

        public void OnPause()
        {
        }

        public void OnResume()
        {
        }

        public void OnStart()
        {
        }

        public void OnTick(int count)
        {
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            // Returning false keeps the observer when the area changes.
            return false;
        }
    }
}
