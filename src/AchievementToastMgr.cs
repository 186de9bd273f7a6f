/*
 * Queues achievements reported by OnAchievementDone and shows them one at a time in the top toast
 * panel, first in first out. Init registers the handler, and each opened panel receives its item
 * through UIMgr. The next toast opens only when OnLastAchievementToastPanelClosed is called, so
 * that call must come whenever a toast closes, or the queue stalls.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class AchievementToastMgr : TSingleton<AchievementToastMgr>
    {
        private List<AchievementMgr.AchievementData> m_NeedToShowData = new List<AchievementMgr.AchievementData>();
        /// <summary>
        /// True from opening a toast until the close call. While it is true, new items only wait in
        /// the queue.
        /// </summary>
        private bool m_IsShowingToast;

        public void Init()
        {
            RegisterEvents();
        }

        private void RegisterEvents()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnAchievementDone, HandleEvent);
        }

        private void HandleEvent(int id, params object[] param)
        {
            switch ((EventID)id)
            {
                case EventID.OnAchievementDone:
                    {
                        AchievementMgr.AchievementData data = (AchievementMgr.AchievementData)param[0];
                        m_NeedToShowData.Add(data);
                        ShowAchievementToastPanel();
                    }
                    break;
            }

        }

        private void ShowAchievementToastPanel()
        {
            if (m_NeedToShowData.Count > 0)
            {
                if (!m_IsShowingToast)
                {
                    m_IsShowingToast = true;
                    AchievementMgr.AchievementData curShowData = m_NeedToShowData[0];
                    m_NeedToShowData.RemoveAt(0);
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.AchievementToastPanel, null, curShowData);
                }
            }
        }

        public void OnLastAchievementToastPanelClosed()
        {
            m_IsShowingToast = false;
            ShowAchievementToastPanel();
        }
    }
}
