/*
 * Checks what the save keeps across Game.Restart and when it is written, that every shop item has
 * its prefab and only starter items are owned, and how the lucky wheel maps a roll to a reward.
 */
using System;
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

public class DataTests
{
	static GameDataMgr Data => TSingleton<GameDataMgr>.S;

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Game.Start();
		// One tap gives clickTime 1 after the restart, and the food value level reads 5, the
		// starting 1 plus the 4 added.
		Game.Do("tap", "wait 3");
		Game.PlayerData.AddCoinNum(1234);
		Game.PlayerData.AddDiamondNum(30);
		Game.PlayerData.AddFoodValueLevel(4);
		Data.GetShopData().OnFoodBought(1002);
		Data.GetShopData().OnFoodSelected(1002);
		var coins = Game.Text("MainGamePanel/m_CoinNumText");
		Game.Restart();
		Assert.Equal(coins, Game.Text("MainGamePanel/m_CoinNumText"));
		Assert.Equal((30, 5), (Game.PlayerData.GetDiamondNum(), Game.PlayerData.foodValuelLevel));
		Assert.True(Data.GetShopData().IsFoodBought(1002));
		Assert.NotNull(Game.Find("GameplayMgr/EntityRoot/Cucumber(Clone)"));
		Assert.Equal(1, Data.GetStaticsData().clickTime);
	}

	[Fact]
	public void DataIsSavedEveryFewSecondsAndAtPause()
	{
		Game.Start();
		Game.PlayerData.AddCoinNum(7);
		Game.Do("wait 3.1");
		var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Assert.InRange(long.Parse(Game.PlayerData.lastPlayTime), now - 5, now);
		// Restart(false) skips the quit command, so only what the periodic save and the pause
		// wrote survives: 7, then 7 + 5 = 12, with the 100 added after the pause lost.
		Game.Restart(false);
		Assert.Equal(7, Game.PlayerData.GetCoinNum());
		Game.PlayerData.AddCoinNum(5);
		Game.Do("pause 1");
		Game.PlayerData.AddCoinNum(100);
		Game.Restart(false);
		Assert.Equal(12, Game.PlayerData.GetCoinNum());
	}

	[Fact]
	public void EveryShopItemHasItsPrefabAndOnlyTheStarterItemsAreFree()
	{
		Game.Start();
		var shop = Data.GetShopData();
		// Each tuple gives the first id, the item count and the resource folder: foods 1001 to
		// 1024 and knives 2001 to 2024 from Prefabs/, boards 3001 to 3021 from Table/.
		foreach (var (first, count, dir) in new[] { (1001, 24, "Prefabs/"), (2001, 24, "Prefabs/"), (3001, 21, "Table/") })
			for (int id = first; id < first + count; id++)
			{
				var prefab = Resources.Load<GameObject>(dir + TDShopConfigTable.GetPrefabName(id));
				Assert.NotNull(prefab);
				if (id < 2000)
				{
					// Food ids map to FoodType by offset, so 1001 is value 0, and every food
					// prefab needs a ShatterTool below it.
					Assert.Equal((FoodType)(id - 1001), prefab.GetComponent<CutObjConfig>().FoodType);
					Assert.NotNull(prefab.GetComponentInChildren<ShatterToolkit.ShatterTool>());
				}
				bool owned = shop.IsFoodBought(id) || shop.IsKnifeBought(id) || shop.IsBoardBought(id);
				// On a new save an item is owned exactly when its cost type is Default.
				Assert.Equal(owned, TDShopConfigTable.GetCostType(id) == ShopItemCostType.Default);
			}
		Assert.True(shop.IsFoodSelected(1001) && shop.IsKnifeSelected(2001) && shop.IsBoardSelected(3001));
	}

	[Fact]
	public void TheWheelDrawsBySlotWeight()
	{
		// Paired rolls are the edges of each slot: 0 to 29 give 1001 (weight 30), 30 to 49 give
		// 1002 (20), 50 to 64 and 65 to 79 give 1003 and 1004 (15 each), and 80 to 89 and 90 to 99
		// give 1005 and 1006 (10 each).
		int[] rolls = { 0, 29, 30, 49, 50, 64, 65, 79, 80, 89, 90, 99 };
		int[] ids = { 1001, 1001, 1002, 1002, 1003, 1003, 1004, 1004, 1005, 1005, 1006, 1006 };
		Assert.Equal(ids, rolls.Select(TDLuckyWheelTable.CalcReward));
	}
}
