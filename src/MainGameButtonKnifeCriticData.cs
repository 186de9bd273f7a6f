/*
 * Supplies the knife critic upgrade button from the critic table, with the level taken from the
 * player's knife critic level.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonKnifeCriticData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property5_name");
        }

        public override double GetValue()
        {
            // Reads the player's current level directly, so the rate follows player data even
            // before SetLevel runs again.
            return TDKnifeCriticTable.GetCriticRate(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel);
        }

        public override double GetUpgradeCost()
        {
            return TDKnifeCriticTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {

            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel;
        }

        public override float GetBigUpgradeProgress()
        {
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

			// Walks down from the level below m_Level to 1 and returns the nearest bigUpdate
			// level. Level 1, or no flag at all, gives 1.
			for (int i = m_Level - 1; i >= 1; i--)
			{
				if (TDKnifeCriticTable.GetData(i).bigUpdate)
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
				if (TDKnifeCriticTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}
			// With no flag between m_Level and 1500, the end point is 1500, so progress is
			// measured toward that level.
			return 1500;
		}
	}
}
