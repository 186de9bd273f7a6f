/*
 * Feeds the offline-time upgrade button from TDOfflineTimeTable at m_Level; SetLevel copies that
 * level from the saved player data, so the other getters reflect the last SetLevel call.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Offline time stat: the offline earning time at m_Level.
    /// </summary>
    public class MainGameButtonOfflineTimeData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property4_name");
        }

        public override double GetValue()
        {
            // Level 1 gives 60 minutes and level 26 gives 85, one minute per level.
            return TDOfflineTimeTable.GetOfflineTime(m_Level);
        }

        public override double GetUpgradeCost()
        {
            return TDOfflineTimeTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            return GetMilestoneProgress(level => TDOfflineTimeTable.GetData(level).bigUpdate, 2000);
        }
    }
}
