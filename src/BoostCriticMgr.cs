using System;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Runs the timed critical boost (90 s); BoostSpeedMgr and BoostValueMgr are the same with their
    /// own length, keys and events. The start time is stored in PlayerPrefs so that a running
    /// boost resumes after a restart.
    /// </summary>
    public class BoostCriticMgr : TSingleton<BoostCriticMgr>, ITimeObserver
    {
        private int m_BoostTime = 120;  // 120s
        private int m_BoostInitMaxTime = 120;
        private int m_CurTickCount = 0;

        private int m_LeftTime;

        private string m_BoostStartTimeKey;
        private string m_BoostMaxTimeKey;
        private EventID m_StartEvent;
        private EventID m_EndEvent;

        private DateTime m_BoostStartTime;

        private bool m_IsBoosting;

        public BoostCriticMgr() : this(90, "BoostCriticStartTimeKey", "BoostCriticMaxTimeKey",
            EventID.OnBoostCriticStart, EventID.OnBoostCriticEnd)
        {
        }

        protected BoostCriticMgr(int initMaxTime, string startTimeKey, string maxTimeKey, EventID startEvent, EventID endEvent)
        {
            m_BoostInitMaxTime = initMaxTime;
            m_BoostStartTimeKey = startTimeKey;
            m_BoostMaxTimeKey = maxTimeKey;
            m_StartEvent = startEvent;
            m_EndEvent = endEvent;
        }

        public bool IsBoosting
        {
            get
            {
                return m_IsBoosting;
            }

            set
            {
                m_IsBoosting = value;
            }
        }

        public void Init()
        {
            // The boost lasts the constructor's time (90 s here), not the field default of 120.
            m_BoostTime = m_BoostInitMaxTime;
            string startTimeStr = PlayerPrefs.GetString(m_BoostStartTimeKey, "");
            if (startTimeStr != "")
            {
                // The string is written and read back in the invariant culture, so a change of
                // device language between runs reads the same time.
                m_BoostStartTime = DateTime.Parse(startTimeStr, System.Globalization.CultureInfo.InvariantCulture);
                int offlineSeconds = (int)(DateTime.Now - m_BoostStartTime).TotalSeconds;
                Log.i("init left time is: " + m_LeftTime);
                // Example (90 s boost): a boost started 30 s before launch resumes with 60 s left
                // and a tick count of 30. A start time in the future, or one 90 s or more in the
                // past, clears the keys instead.
                if (offlineSeconds > 0 && offlineSeconds < m_BoostTime)
                {
                    m_LeftTime = m_BoostTime - offlineSeconds;
                    m_CurTickCount = offlineSeconds;
                    StartBoost();
                }
                else
                {
                    PlayerPrefs.SetString(m_BoostStartTimeKey, "");
                    PlayerPrefs.SetString(m_BoostMaxTimeKey, "");
                }
            }
        }

        public void InitBoost()
        {
            // Triggering again during a boost neither restarts nor extends it.
            if (m_IsBoosting)
            {
                return;
            }
            m_CurTickCount = 0;
            m_LeftTime = m_BoostTime;
            PlayerPrefs.SetString(m_BoostStartTimeKey, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            StartBoost();
        }

        private void SaveMaxBoostTime(int time)
        {
            PlayerPrefs.SetString(m_BoostMaxTimeKey, time.ToString());
        }

        private void StartBoost()
        {
            TSingleton<TimeUpdateMgr>.S.AddObserver(this);
            m_IsBoosting = true;
            TSingleton<EventSystem>.S.Send(m_StartEvent);
        }

        public void OnBoostEnd()
        {
            TSingleton<TimeUpdateMgr>.S.RemoveObserver(this);
            m_IsBoosting = false;
            m_CurTickCount = 0;
            PlayerPrefs.SetString(m_BoostStartTimeKey, "");
            PlayerPrefs.SetString(m_BoostMaxTimeKey, "");
            TSingleton<EventSystem>.S.Send(m_EndEvent);
        }

        public int GetLeftTime()
        {
            return m_LeftTime;
        }

        private void SetLeftTime()
        {
            m_LeftTime = m_BoostTime - m_CurTickCount;
            // Clamped at 0 so that a long offline gap never shows a negative time.
            m_LeftTime = Mathf.Max(m_LeftTime, 0);
        }

        public int GetTickCount()
        {
            return m_CurTickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTotalSeconds()
        {
            return m_BoostTime;
        }

        public void OnFinished()
        {
            OnBoostEnd();
        }

        public void OnPause()
        {
        }

        public void OnResume()
        {
            // Time spent paused or offline counts against the boost.
            m_CurTickCount += TSingleton<OfflineTimeMgr>.S.GetOfflineSecondsInInt();
            SetLeftTime();
        }

        public void OnStart()
        {
        }

        public void OnTick(int count)
        {
            m_CurTickCount++;
            SetLeftTime();
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            // The boost keeps running across area changes.
            return false;
        }
    }
}
