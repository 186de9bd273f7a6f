namespace SydaTia.Game
{
	// PrestigeConfig.csv: level,factor,cost (the cost of reaching the level)
	public static class TDPrestigeConfigTable
	{
		private static TDTable s_Table = new TDTable("PrestigeConfig");

		public static double GetFactor(int level) { return double.Parse(s_Table[level][1]); }
		public static double GetUpgradeCost(int level) { return double.Parse(s_Table[level][2]); }
	}
}
