/*
 * Supplies the knife endurance upgrade button from the endurance table, using the player's knife
 * endurance level.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonKnifeEnduranceData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property3_name");
        }

        public override double GetValue()
        {
            // Returns the auto time for the player's current endurance level, read directly from
            // player data rather than from m_Level.
            return TDKnifeEnduranceTable.GetAutoTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
        }

        public override double GetUpgradeCost()
        {
            return TDKnifeEnduranceTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel;
        }

        public override float GetBigUpgradeProgress()
        {
			// At a flagged level the next milestone equals m_Level, so the bar shows full. One
			// level later it restarts near zero from that level.
			int lastLevel = GetLastUpgradeLevel();
			int nextLevel = GetNextUpgradeLevel();
			return (float)(m_Level - lastLevel) / (float)(nextLevel - lastLevel);
        }

		private int GetLastUpgradeLevel()
		{
			if (m_Level == 1)
			{
				return 1;
			}

			for (int i = m_Level - 1; i >= 1; i--)
			{
				if (TDKnifeEnduranceTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}
			return 1;
		}

		private int GetNextUpgradeLevel()
		{
			for (int i = m_Level; i <= 1500; i++)
			{
				if (TDKnifeEnduranceTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}
			// With no flag between m_Level and 1500, the end point is 2000.
			return 2000;
		}
	}
}
