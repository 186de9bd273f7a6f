/*
 * Supplies the knife speed upgrade button from the speed table, using the player's knife speed
 * level.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonKnifeSpeedData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property2_name");
        }

        public override double GetValue()
        {
            // Fall time at m_Level. The controller doubles it and inserts it into the name's
            // format string.
            return TDKnifeSpeedTable.GetFallTime(m_Level);
        }

        public override double GetUpgradeCost()
        {
            return TDKnifeSpeedTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
        }

        public override float GetBigUpgradeProgress()
        {
			// With bigUpdate flags at 20 and 40 and level 30, this returns 10/20 = 0.5.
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
				if (TDKnifeSpeedTable.GetData(i).bigUpdate)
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
				if (TDKnifeSpeedTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}
			// With no flag from m_Level through 1500, the end point is 50. For example, the last
			// milestone at 30 and level 40 give 10/20 = 0.5.
			return 50;
		}
	}
}
