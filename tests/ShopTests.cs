/*
 * Checks buying and selecting shop items through the shop panel: prices in coins, diamonds or ad
 * views, prestige locks, each row's state objects and the entities that appear in the world. Each
 * test starts a new game in which only the starter items are owned and selected.
 */
using Qarth;
using SydaTia.Game;
using Xunit;

public class ShopTests
{
	const string Food = "ShopPanel/m_FoodTab/", Knife = "ShopPanel/m_KnifeTab/", Board = "ShopPanel/m_BoardTab/";

	static ShopData Shop => TSingleton<GameDataMgr>.S.GetShopData();

	[Fact]
	public void BuyingAndSelectingReachTheWorld()
	{
		Game.Start();
		Game.PlayerData.AddCoinNum(600);
		// 600 coins buy board 3002 exactly, leaving 0; opening the board tab removes the food tab,
		// and the bought board is selected at once, replacing the 3001 entity.
		Game.Do("click MainGamePanel/m_ShopBtn", "click ShopPanel/m_ToggleBoard", "click " + Board + "3002/m_BuyObj/m_BuyBtn", "wait 0.1");
		Assert.Null(Game.Find("ShopPanel/m_FoodTab"));
		Assert.Equal(0, Game.PlayerData.GetCoinNum());
		Assert.Equal("0", Game.Text("ShopPanel/m_TextCoinNum"));
		Assert.Equal(3002, Shop.curSelectedBoardId);
		Assert.NotNull(Game.Find(Board + "3002/m_InUsingObj"));
		Assert.NotNull(Game.Find(Board + "3001/m_BoughtObj"));
		Assert.NotNull(Game.Find("GameplayMgr/EntityRoot/Board3002(Clone)"));
		Assert.Null(Game.Find("GameplayMgr/EntityRoot/Board3001(Clone)"));
		// At prestige level 2 with 2000 coins board 3003 is bought, which finishes achievement 22.
		Game.PlayerData.OnUpgradePrestigeLevel(1);
		Game.PlayerData.AddCoinNum(2000);
		Game.Do("click " + Board + "3003/m_BuyObj/m_BuyBtn");
		Assert.True(TSingleton<AchievementMgr>.S.GetAchievementData(22).isDone);

		// Clicking knife 2007's icon moves 2001 to the bought state and puts the 2007 model under
		// the knife; using food 1007 brings in the Eggplant entity.
		Game.Do("click ShopPanel/m_ToggleKnife", "click " + Knife + "2007/m_ItemIcon");
		Assert.NotNull(Game.Find(Knife + "2001/m_BoughtObj"));
		Assert.NotNull(Game.Find("GameplayMgr/EntityRoot/Knife(Clone)/m_KinfeModel/Knife2007(Clone)"));
		Game.Do("click ShopPanel/m_ToggleFood", "click " + Food + "1007/m_BoughtObj/m_UseBtn");
		Assert.NotNull(Game.Find(Food + "1001/m_BoughtObj"));
		Assert.NotNull(Game.Find("GameplayMgr/EntityRoot/Eggplant(Clone)"));
	}

	[Fact]
	public void ShortOfGoldOrDiamondsAdViewsAndPrestigeLocks()
	{
		Game.Start();
		// With no coins the buy shows the coin tip and keeps the starter food selected; 1004 is
		// locked with the Prestige 2 hint.
		Game.Do("click MainGamePanel/m_ShopBtn", "click " + Food + "1002/m_BuyObj/m_BuyBtn");
		Assert.Equal("Not enough coins", Game.Text("Tip/m_Text"));
		Assert.False(Shop.IsFoodBought(1002));
		Assert.Equal(1001, Shop.curSelectedFoodId);
		Assert.NotNull(Game.Find(Food + "1004/m_LockedObj"));
		Assert.Equal("Prestige 2", Game.Text(Food + "1004/m_LockedObj/m_LockTipText"));

		// At prestige level 5 food 1011 is still locked; 39 diamonds fail the 1004 buy, 40
		// succeed, spend everything and select it, with totalGetDiamond 40 from the two grants.
		Game.PlayerData.OnUpgradePrestigeLevel(4);
		Assert.NotNull(Game.Find(Food + "1011/m_LockedObj"));
		Game.PlayerData.AddDiamondNum(39);
		Game.Do("click " + Food + "1004/m_BuyObj/m_BuyBtn");
		Assert.Equal("Not enough diamonds", Game.Text("Tip/m_Text"));
		Assert.False(Shop.IsFoodBought(1004));
		Game.PlayerData.AddDiamondNum(1);
		Game.Do("click " + Food + "1004/m_BuyObj/m_BuyBtn");
		Assert.Equal(0, Game.PlayerData.GetDiamondNum());
		Assert.Equal(40, Game.PlayerData.totalGetDiamond);
		Assert.Equal(1004, Shop.curSelectedFoodId);

		// With ads off the ad count for 1010 stays 0; with ads on two views are needed, the first
		// showing 1/2 and the second buying and selecting the item.
		AdsMgrExtend.AdsAvailable = false;
		Game.Do("click " + Food + "1010/m_BuyObj/m_BuyBtn");
		Assert.Equal(0, Shop.GetCurADCount(1010));
		AdsMgrExtend.AdsAvailable = true;
		Game.Do("click " + Food + "1010/m_BuyObj/m_BuyBtn");
		Assert.Equal("1/2", Game.Find(Food + "1010/m_BuyObj/m_BuyBtn/m_PriceText").GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.False(Shop.IsFoodBought(1010));
		Game.Do("click " + Food + "1010/m_BuyObj/m_BuyBtn");
		Assert.True(Shop.IsFoodBought(1010));
		Assert.NotNull(Game.Find(Food + "1010/m_InUsingObj"));
		Assert.NotNull(Game.Find(Food + "1004/m_BoughtObj"));
	}
}
