/*
 * Supplies the critic value upgrade button from the critic value table, using the player's critic
 * value level.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonKnifeCriticValueData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property6_name");
        }

        public override double GetValue()
        {
            // Uses m_Level, so the value matches the level last read by SetLevel. The controller
            // multiplies it by 100 for display.
            return TDCriticValueTable.GetCriticValue(m_Level);
        }

        public override double GetUpgradeCost()
        {
            return TDCriticValueTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
        }

        public override float GetBigUpgradeProgress()
        {
			// With bigUpdate flags at 10 and 30 and level 25, this returns 15/20 = 0.75.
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
				if (TDCriticValueTable.GetData(i).bigUpdate)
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
				if (TDCriticValueTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}
			// With no flag between m_Level and 1500, the end point is 1500.
			return 1500;
		}
	}
}
