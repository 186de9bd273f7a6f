/*
 * Supplies the food-value upgrade button with its name, value, cost and milestone progress, all
 * keyed by the player's food value level.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonFoodValueData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property1_name");
        }

        public override double GetValue()
        {
            // Multiplies the prestige factor by the cut value, both read from current player data
            // rather than from m_Level.
            return TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) * TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel);
        }

        public override double GetUpgradeCost()
        {
            return TDFoodValueTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel;
        }

        public override float GetBigUpgradeProgress()
        {
			// Progress runs from the previous bigUpdate level below m_Level to the next one at or
			// above it. With flags at 5 and 15 and level 11, this gives 6/10 = 0.6.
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
				if (TDFoodValueTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}
			return 1;
		}

		private int GetNextUpgradeLevel()
		{
			// Scans up to level 1500. If no flag is found, 2500 is used as the end point.
			for (int i = m_Level; i <= 1500; i++)
			{
				if (TDFoodValueTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}
			return 2500;
		}
	}
}
