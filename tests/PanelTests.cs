/*
 * Drives the settings, lucky wheel, prestige and clip panels through Game.Do and checks their
 * texts, button states, saved flags and rewards. Get reads a component from a found object, so an
 * absent path fails with a null reference rather than a clean assertion. Several tests close a
 * panel, wait one second and reopen it, and some restart the game to check what the save keeps.
 */
using System.IO;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
	const string Wheel = "LuckySpinPanel/m_View/";

	static T Get<T>(string path) => Game.Find(path).GetComponent<T>();

	/// <summary>
	/// Feedback is expected to land in outbox.txt under persistentDataPath.
	/// </summary>
	static string Outbox => Path.Combine(Application.persistentDataPath, "outbox.txt");

	[Fact]
	public void SettingsSwitchesSurviveARestartFeedbackIsMailedAndStatisticsShow()
	{
		Game.Start();
		Game.Do("tap", "wait 1", "tap", "wait 1", "click MainGamePanel/m_SettingBtn");
		// Two taps give a cut count of 2, the gold shown matches the main panel, and 3 of 24 foods
		// count as unlocked on a new save.
		Assert.Equal("2", Game.Text("SettingPanel/m_CutCountDetail"));
		Assert.Equal(Game.Text("MainGamePanel/m_CoinNumText"), Game.Text("SettingPanel/m_DataGoldDetail"));
		Assert.Equal("3/24", Game.Text("SettingPanel/m_FoodUnlockDetail"));

		// A click with an empty feedback box writes no file; after typing, the text must appear in
		// the outbox.
		Game.Do("click SettingPanel/m_FeedbackBtn");
		Assert.False(File.Exists(Outbox));
		Game.Do("type SettingPanel/m_FeedbackContent Nice game", "click SettingPanel/m_FeedbackBtn");
		Assert.Contains("Nice game", File.ReadAllText(Outbox));

		// Both switches are turned off, and after a restart the manager flags, the on and off
		// images and the sound circle's anchored x of -27 all show the off state.
		Game.Do("click SettingPanel/m_SoundBtn", "click SettingPanel/m_MusicBtn");
		Game.Restart();
		Assert.False(AudioMgr.S.isSoundEnable);
		Assert.False(AudioMgr.S.isMusicEnable);
		Game.Do("click MainGamePanel/m_SettingBtn");
		Assert.False(Get<Image>("SettingPanel/m_SoundOnImage").enabled);
		Assert.True(Get<Image>("SettingPanel/m_MusicOffImage").enabled);
		Assert.Equal(-27, Get<Image>("SettingPanel/m_SoundCircle").rectTransform.anchoredPosition.x);
	}

	[Fact]
	public void ADiamondSpinTurnsThreeAndAHalfSecondsOntoItsRewardAndGrantsIt()
	{
		Game.Start();
		var data = Game.PlayerData;
		// 19 diamonds leave the diamond spin disabled; one more makes 20, which the spin uses up
		// entirely.
		data.AddDiamondNum(19);
		Game.Do("click MainGamePanel/m_WheelBtn");
		Assert.False(Get<Button>(Wheel + "m_DiamondBtn").interactable);
		data.AddDiamondNum(1);
		Game.Do("click LuckySpinPanel/m_CloseBtn", "wait 1", "click MainGamePanel/m_WheelBtn", "click " + Wheel + "m_DiamondBtn");
		Assert.Equal(0, data.GetDiamondNum());
		// While the wheel turns both spin buttons stay disabled.
		Assert.False(Get<Button>(Wheel + "m_DiamondBtn").interactable);
		Assert.False(Get<Button>(Wheel + "m_AdWheelBtn").interactable);
		double before = data.GetCoinNum() + data.GetDiamondNum() + data.foodValuelLevel + data.knifeSpeedLevel;
		var wheel = Game.Find(Wheel + "m_WheelItemRoot").transform;
		// The angle read 1 s in must differ from the final one; the reward panel is absent 3.4 s
		// after the click and present at 3.6 s.
		Game.Do("wait 1");
		float turning = wheel.eulerAngles.z;
		Game.Do("wait 2.4");
		Assert.Null(Game.Find("EffectActivePanel"));
		Game.Do("wait 0.2");
		float z = wheel.eulerAngles.z;
		Assert.NotEqual(turning % 360, z % 360);
		// The slot comes from the final z: z = 120 gives (360 - 120) / 60 = 4, so reward 1005,
		// while z = 0 gives 6 % 6 = 0, so 1001; the sprite must match and coins, diamonds and the
		// two levels together must grow.
		var reward = TDLuckyWheelTable.GetData(1001 + (int)System.Math.Round((360 - (z % 360 + 360) % 360) / 60) % 6);
		Assert.Equal(reward.effectResName, Get<Image>("EffectActivePanel/m_ContentImage").sprite.name);
		Assert.True(data.GetCoinNum() + data.GetDiamondNum() + data.foodValuelLevel + data.knifeSpeedLevel > before);
	}

	[Fact]
	public void AdSpinsCountDownFromFiveAndComeBackOnANewDay()
	{
		Game.Start();
		Game.Do("click MainGamePanel/m_WheelBtn");
		// Five ad spins, each given 4 s to finish, use up the daily count; reopening keeps 0/5
		// until the stored last-day key is set to an earlier day, and the restored 5/5 survives a
		// restart.
		for (int i = 0; i < 5; i++) Game.Do("click " + Wheel + "m_AdWheelBtn", "wait 4");
		Assert.Equal("Free 0/5", Game.Text(Wheel + "m_AdWheelBtnText"));
		Assert.False(Get<Button>(Wheel + "m_AdWheelBtn").interactable);
		Game.Do("click LuckySpinPanel/m_CloseBtn", "wait 1", "click MainGamePanel/m_WheelBtn");
		Assert.Equal("Free 0/5", Game.Text(Wheel + "m_AdWheelBtnText"));
		PlayerPrefs.SetString("DayCheckHelper_LastDay", "20000101");
		Game.Do("click LuckySpinPanel/m_CloseBtn", "wait 1", "click MainGamePanel/m_WheelBtn");
		Assert.Equal("Free 5/5", Game.Text(Wheel + "m_AdWheelBtnText"));
		Assert.True(Get<Button>(Wheel + "m_AdWheelBtn").interactable);
		Game.Restart();
		Game.Do("click MainGamePanel/m_WheelBtn");
		Assert.Equal("Free 5/5", Game.Text(Wheel + "m_AdWheelBtnText"));
	}

	[Fact]
	public void PrestigeRaisesLevelAndFactorResetsSkillsAndUnlocksItsShopItems()
	{
		Game.Start();
		var data = Game.PlayerData;
		// With 150000 coins the 100K cost leaves 50000; the prestige button pulses above scale 1
		// while affordable and is back at 1 afterwards.
		data.AddCoinNum(150000);
		data.AddFoodValueLevel(4);
		var pulse = Game.Find("MainGamePanel/m_UpgradePrestigeBtn").transform;
		Game.Do("wait 0.1");
		Assert.True(pulse.localScale.x > 1);
		Game.Do("click MainGamePanel/m_UpgradePrestigeBtn");
		Assert.Equal("x1.5", Game.Text("PrestigePanel/m_FactorText"));
		Assert.Equal("100K", Game.Text("PrestigePanel/m_CostText"));
		// Confirming raises level 1 to 2, resets food value from 5 to 1, shows the x1.5 ratio,
		// finishes achievement 38, and makes food 1003 buyable while 1005 stays locked.
		Game.Do("click PrestigePanel/m_ConfirmBtn", "wait 1");
		Assert.Equal(2, data.prestigeLevel);
		Assert.Equal(50000, data.GetCoinNum());
		Assert.Equal(1, data.foodValuelLevel);
		Assert.Equal("x1.5", Game.Text("MainGamePanel/m_CoinRatioText"));
		Assert.Equal(1, pulse.localScale.x);
		Assert.True(TSingleton<AchievementMgr>.S.GetAchievementData(38).isDone);
		Game.Do("click MainGamePanel/m_ShopBtn");
		Assert.NotNull(Game.Find("ShopPanel/m_FoodTab/1003/m_BuyObj"));
		Assert.NotNull(Game.Find("ShopPanel/m_FoodTab/1005/m_LockedObj"));
	}

	[Fact]
	public void PrestigeShortOfCoinsOrAtTheTopLevelSellsNothing()
	{
		Game.Start();
		// With no coins the confirm shows a toast and the level stays 1; raised by 12 to 13, the
		// panel shows Max level and x64 and disables confirm even with 1e18 coins.
		Game.Do("click MainGamePanel/m_UpgradePrestigeBtn", "click PrestigePanel/m_ConfirmBtn");
		Assert.Equal("Not enough coins", Game.Text("TextToast/m_Text"));
		Assert.Equal(1, Game.PlayerData.prestigeLevel);
		Game.PlayerData.OnUpgradePrestigeLevel(12);
		Game.PlayerData.AddCoinNum(1e18);
		Game.Do("click PrestigePanel/m_CloseBtn", "wait 1", "click MainGamePanel/m_UpgradePrestigeBtn", "click PrestigePanel/m_ConfirmBtn");
		Assert.Equal(13, Game.PlayerData.prestigeLevel);
		Assert.False(Get<Button>("PrestigePanel/m_ConfirmBtn").interactable);
		Assert.Equal("Max level", Game.Text("PrestigePanel/m_CostText"));
		Assert.Equal("x64", Game.Text("PrestigePanel/m_FactorText"));
	}

	[Fact]
	public void TheClipPanelPlacesItsClipAroundTheTarget()
	{
		Game.Start();
		var target = Get<RectTransform>("MainGamePanel/m_ShopBtn");
		target.sizeDelta = new Vector2(120, 50);
		// The clip takes the passed position and the target's width of 120 with the passed height
		// of 80.
		TMonoSingleton<UIMgr>.S.OpenPanel(UIID.UIClipPanel, target.transform, 80f, new Vector3(10, 20, 0));
		var clip = Get<RectTransform>("UIClipPanel/Clip");
		Assert.Equal(new Vector3(10, 20, 0), clip.position);
		Assert.Equal(new Vector2(120, 80), clip.sizeDelta);
	}
}
