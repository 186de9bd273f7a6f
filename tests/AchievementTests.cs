/*
 * Checks the achievement flow through the Game helper: UI clicks and taps via Game.Do, direct
 * calls to the AchievementMgr singleton hooks, and reloads with Game.Restart. Each test calls
 * Game.Start first, so counts, saves and listeners begin fresh. The expected ids, texts and counts
 * come from the game's achievement data, so they move if that data changes. The first test covers
 * the panel and the toast queue, the second that each achievement is reported done once, and the
 * third that progress is rebuilt from the save.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	const string Items = "AchievementPanel/m_ItemRoot/", Detail = "AchievementPanel/m_ItemContentRoot/";

	/// <summary>
	/// Mgr, Get and Shop look the singletons up on each access, so after Game.Start or Game.Restart
	/// they reach whichever instance is current.
	/// </summary>
	static AchievementMgr Mgr => TSingleton<AchievementMgr>.S;
	static AchievementMgr.AchievementData Get(int id) => Mgr.GetAchievementData(id);
	static ShopData Shop => TSingleton<GameDataMgr>.S.GetShopData();

	[Fact]
	public void FinishedAchievementsToastInTurnAndUnlockTheirItems()
	{
		Game.Start();
		Game.PlayerData.AddCoinNum(1000);
		Game.Do("click MainGamePanel/m_AchievementBtn");
		// There are 41 item rows while the overall counter reads 1/40; with 1000 coins already
		// added, Item24 is the only one asserted without a lock object.
		Assert.Equal(41, Game.Find("AchievementPanel/m_ItemRoot").GetComponentsInChildren<AchievementItem>().Length);
		Assert.Null(Game.Find(Items + "Item24/m_LockObj"));
		Assert.NotNull(Game.Find(Items + "Item1/m_LockObj"));
		Assert.Equal("1/40", Game.Text("AchievementPanel/m_AllProgressRoot/m_AllProgressText"));

		// Ten taps, 0.1 s apart, finish the tap achievement (id 1), yet the toast still shows the
		// coin achievement that finished first, so toasts are shown in the order achievements
		// finish.
		for (int i = 0; i < 10; i++) Game.Do("tap", "wait 0.1");
		Assert.Null(Game.Find(Items + "Item1/m_LockObj"));
		Assert.Equal("Earn 1K coins", Game.Text("AchievementToastPanel/m_DescribeText"));
		Game.Do("click " + Items + "Item24");
		Assert.Equal("Earn 1K coins", Game.Text(Detail + "m_DescribeText"));
		Assert.Equal("1K/1K", Game.Text(Detail + "m_ProgressRoot/m_ProgressText"));
		// Only the finished Item24 shows a global percentage; the unfinished Item2, at 10/100,
		// gives an empty string, and selecting it clears Item24's selected marker.
		Assert.Equal("73.2% of players did this", Game.Text(Detail + "m_GlobalText"));
		Assert.NotNull(Game.Find(Items + "Item24/m_SelectedObj"));
		Game.Do("click " + Items + "Item2");
		Assert.Equal("10/100", Game.Text(Detail + "m_ProgressRoot/m_ProgressText"));
		Assert.Equal("", Game.Text(Detail + "m_GlobalText"));
		Assert.Null(Game.Find(Items + "Item24/m_SelectedObj"));
		Game.Do("click " + Items + "Item0");
		// The taps and the coin achievement make 2/40, and the counter root's scale has settled
		// back at one.
		Assert.Equal("2/40", Game.Text("AchievementPanel/m_AllProgressRoot/m_AllProgressText"));
		Assert.Equal(Vector3.one, Game.Find("AchievementPanel/m_AllProgressRoot").transform.localScale);

		// After 1.5 s more the queued tap toast replaces the coin toast, and 2.1 s after that the
		// toast panel is closed.
		Game.Do("wait 1.5");
		Assert.Equal("Tap 10 times", Game.Text("AchievementToastPanel/m_DescribeText"));
		Game.Do("wait 2.1");
		Assert.Null(Game.Find("AchievementToastPanel"));
	}

	[Fact]
	public void EachFinishesOnceAndASkillResetKeepsItDone()
	{
		Game.Start();
		var done = new System.Collections.Generic.List<int>();
		// Records the id of each OnAchievementDone event; its first argument carries the
		// AchievementData.
		TSingleton<EventSystem>.S.Register(EventID.OnAchievementDone, (k, a) => done.Add(((AchievementMgr.AchievementData)a[0]).id));
		// Eleven clicks, one past the target, and the repeated OnFoodUnlocked call check that ids
		// 1 and 13 are each reported only once.
		for (int i = 0; i < 11; i++) Mgr.OnClick();
		Shop.OnFoodBought(1002);
		Mgr.OnFoodUnlocked(1002);
		Mgr.OnFoodUnlocked(1002);
		Shop.OnKnifeBought(2002);
		Mgr.OnKnifeUnlocked(2002);
		// Nine food value levels and one OnUpgradeSkill finish id 33 but not 16, and the
		// PlayerPrefs key holds 1 after that single call.
		Game.PlayerData.AddFoodValueLevel(9);
		Mgr.OnUpgradeSkill(SkillType.FoodValue);
		Assert.Equal(new[] { 1, 13, 18, 33 }, done);
		Assert.False(Get(16).isDone);
		Assert.Equal(1, PlayerPrefs.GetInt("FoodValueFoodValue"));

		// After a prestige level-up a further skill upgrade keeps 33 done without a fifth event,
		// and the flag still holds after a restart.
		Game.PlayerData.OnUpgradePrestigeLevel(1);
		Mgr.OnUpgradeSkill(SkillType.FoodValue);
		Assert.True(Get(33).isDone);
		Assert.Equal(4, done.Count);
		Game.Restart();
		Assert.True(Get(33).isDone);
	}

	[Fact]
	public void InitReadsEachTypesCurrentValueFromTheSave()
	{
		Game.Start();
		Game.PlayerData.AddCoinNum(5000);
		for (int i = 0; i < 3; i++) Mgr.OnClick();
		Mgr.OnFoodCutted();
		Mgr.OnFoodCutted();
		Shop.OnFoodBought(1002);
		Shop.OnKnifeBought(2002);
		Game.PlayerData.OnUpgradePrestigeLevel(1);
		Game.PlayerData.AddFoodValueLevel(4);
		// After the restart each curValue is read back from the save: 3 clicks for id 1, 2 cuts
		// for 6 and 9, the 4 added levels for 16, 5000 coins for 25, prestige level 2 for 38, and
		// food value level 5 (1 plus 4) for 33, whose 5 gives the asserted 0.5 progress.
		Game.Restart();
		Assert.Equal(3, Get(1).curValue);
		Assert.Equal(2, Get(6).curValue);
		Assert.Equal(2, Get(9).curValue);
		Assert.Equal(4, Get(16).curValue);
		Assert.Equal(1, Get(13).curValue);
		Assert.True(Get(13).isDone);
		Assert.Equal(1, Get(18).curValue);
		Assert.True(Get(18).isDone);
		Assert.Equal(5000, Get(25).curValue);
		Assert.True(Get(24).isDone);
		Assert.Equal(2, Get(38).curValue);
		Assert.True(Get(38).isDone);
		Assert.Equal(5, Get(33).curValue);
		Assert.Equal(0.5f, Get(33).CurProgressPercent);
	}
}
