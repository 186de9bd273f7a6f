/*
 * Loads the lucky wheel's rows once, on first use, and picks a prize from a roll by cumulative
 * weight. Each row reports its reward amount and applies it to the saved player data: gold scaled
 * by the current cut value, other prizes by the raw value.
 */
using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	// LuckyWheel.csv: id,itemContent,value,weight,resName,effectResName (weights sum to 100)
	public static class TDLuckyWheelTable
	{
		private static List<TDLuckyWheel> s_List;

		private static List<TDLuckyWheel> List
		{
			get
			{
				if (s_List == null)
				{
					s_List = new List<TDLuckyWheel>();
					foreach (string[] r in new TDTable("LuckyWheel").Rows)
					{
						s_List.Add(new TDLuckyWheel(r));
					}
				}
				return s_List;
			}
		}

		// roll 0..99: the slot whose cumulative weight first exceeds it.
		public static int CalcReward(int roll)
		{
			// With weights 50, 30 and 20, a roll of 49 gives the first slot, 50 the second and 85
			// the third; a roll at or past the total falls back to the last row.
			int sum = 0;
			foreach (var data in List)
			{
				sum += data.weight;
				if (roll < sum)
				{
					return data.id;
				}
			}
			return List[List.Count - 1].id;
		}

		public static TDLuckyWheel GetData(int id)
		{
			// Returns null when no row has the id.
			return List.Find(d => d.id == id);
		}
	}

	public class TDLuckyWheel
	{
		public int id;
		public string itemContent;
		public double value;
		public int weight;
		public string resName;
		public string effectResName;

		public TDLuckyWheel(string[] r)
		{
			id = int.Parse(r[0]);
			itemContent = r[1];
			value = double.Parse(r[2]);
			weight = int.Parse(r[3]);
			resName = r[4];
			effectResName = r[5];
		}

		// Gold scales with what a cut pays now (cut value × prestige factor); the rest is the raw value.
		public double GetRewardValue
		{
			get
			{
				if (itemContent != "Gold")
				{
					return value;
				}
				PlayerInfoData data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
				// Rounded to whole coins; value 10 at food level 1 with a factor of 2 gives 10 × 1
				// × 2 = 20.
				return Math.Round(value * TDFoodValueTable.GetCutValue(data.foodValuelLevel) * TDPrestigeConfigTable.GetFactor(data.prestigeLevel));
			}
		}

		public void GetReward()
		{
			PlayerInfoData data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
			switch (itemContent)
			{
				case "Gold":
					data.AddCoinNum(GetRewardValue);
					break;
				case "Diamond":
					data.AddDiamondNum((int)value);
					break;
				case "AutoCutSpeedLv":
					data.AddKnifeSpeedLevel((int)value);
					break;
				case "FoodValueLv":
					data.AddFoodValueLevel((int)value);
					break;
			}
		}
	}
}
