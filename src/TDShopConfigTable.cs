/*
 * Reads one shop item's columns from the shop table by item id, parsing numbers and the cost type
 * again on each call; the table itself is loaded once, when the class is first used.
 */
using System;

namespace SydaTia.Game
{
	// ShopConfig.csv: id,name,prefab,icon,costType,unlockCost,unlockPrestige
	public static class TDShopConfigTable
	{
		private static TDTable s_Table = new TDTable("ShopConfig");

		public static string GetItemName(int id) { return s_Table[id][1]; }
		public static string GetPrefabName(int id) { return s_Table[id][2]; }
		public static string GetIconName(int id) { return s_Table[id][3]; }
		public static ShopItemCostType GetCostType(int id) { return (ShopItemCostType)Enum.Parse(typeof(ShopItemCostType), s_Table[id][4]); }
		public static double GetUnlockCost(int id) { return double.Parse(s_Table[id][5]); }
		public static int GetUnlockPrestige(int id) { return int.Parse(s_Table[id][6]); }
	}
}
