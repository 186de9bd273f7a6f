using System;

namespace SydaTia.Game
{
	/// <summary>
	/// A row of a per-level table (computed, not stored): bigUpdate marks a milestone every step
	/// levels. Grow and Cost give the growth that the tables share.
	/// </summary>
	public class TDLevelData
	{
		public int level;
		public bool bigUpdate;

		public TDLevelData(int level, int step)
		{
			this.level = level;
			bigUpdate = level % step == 0;
		}

		// start at level 1, × rate each level after it
		public static double Grow(double start, double rate, int level)
		{
			return start * Math.Pow(rate, level - 1);
		}

		public static double Cost(double start, double rate, int level)
		{
			return Math.Ceiling(Grow(start, rate, level));
		}
	}

	// Coins a slice pays: +8% a level and ×1.25 at every milestone (10 levels).
	public static class TDFoodValueTable
	{
		public static TDLevelData GetData(int level) { return new TDLevelData(level, 10); }
		public static double GetCutValue(int level) { return TDLevelData.Grow(1, 1.08, level) * Math.Pow(1.25, level / 10); }
		public static double GetUpgradeCost(int level) { return TDLevelData.Cost(10, 1.12, level); }
	}

	// Chance of a critic, in percent: 5 + 0.2 a level, at most 90.
	public static class TDKnifeCriticTable
	{
		public static TDLevelData GetData(int level) { return new TDLevelData(level, 25); }
		public static double GetCriticRate(int level) { return Math.Min(5 + 0.2 * (level - 1), 90); }
		public static double GetUpgradeCost(int level) { return TDLevelData.Cost(20, 1.13, level); }
	}

	// Critic multiplier: 1.5 + 0.1 a level.
	public static class TDCriticValueTable
	{
		public static TDLevelData GetData(int level) { return new TDLevelData(level, 25); }
		public static double GetCriticValue(int level) { return 1.5 + 0.1 * (level - 1); }
		public static double GetUpgradeCost(int level) { return TDLevelData.Cost(25, 1.13, level); }
	}

	// Auto-cut window after a tap, in seconds: 3 + 0.1 a level.
	public static class TDKnifeEnduranceTable
	{
		public static TDLevelData GetData(int level) { return new TDLevelData(level, 25); }
		public static float GetAutoTime(int level) { return (float)(3 + 0.1 * (level - 1)); }
		public static double GetUpgradeCost(int level) { return TDLevelData.Cost(15, 1.12, level); }
	}

	// Half a chop, in seconds: 0.25 at level 1 down to 0.05 at level 50.
	public static class TDKnifeSpeedTable
	{
		public static TDLevelData GetData(int level) { return new TDLevelData(level, 10); }
		public static float GetFallTime(int level) { return (float)(0.25 - 0.2 * (level - 1) / 49); }
		public static double GetUpgradeCost(int level) { return TDLevelData.Cost(50, 1.35, level); }
	}

	// Offline earning time, in minutes: 60 + 1 a level.
	public static class TDOfflineTimeTable
	{
		public static TDLevelData GetData(int level) { return new TDLevelData(level, 25); }
		public static double GetOfflineTime(int level) { return 60 + (level - 1); }
		public static double GetUpgradeCost(int level) { return TDLevelData.Cost(30, 1.12, level); }
	}
}
