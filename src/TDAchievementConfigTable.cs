/*
 * Builds a new list of AchievementData, one entry per row of the achievement table and in row
 * order, each time GetAllAchievementList is called; count is the row count.
 */
using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	// AchievementConfig.csv: id,type,targetId,finishValue,description (language key),globalFinish
	public static class TDAchievementConfigTable
	{
		private static TDTable s_Table = new TDTable("AchievementConfig");

		public static int count { get { return s_Table.Rows.Count; } }

		public static List<AchievementMgr.AchievementData> GetAllAchievementList()
		{
			var list = new List<AchievementMgr.AchievementData>();
			// Columns are read by position, so a row with fewer than six cells, a non-numeric id
			// or a type not in AchievementType throws.
			foreach (string[] r in s_Table.Rows)
			{
				list.Add(new AchievementMgr.AchievementData
				{
					id = int.Parse(r[0]),
					type = (AchievementType)Enum.Parse(typeof(AchievementType), r[1]),
					targetId = r[2],
					finishValue = r[3],
					description = TDLanguageTable.Get(r[4]),
					globalFinish = r[5],
					// A skill level achievement stays done once reached (AchievementMgr.OnUpgradeSkill's mark).
					isDone = r[1] == "PropertyLevel" && UnityEngine.PlayerPrefs.GetInt(r[2] + r[2]) == 1,
				});
			}
			return list;
		}
	}
}
