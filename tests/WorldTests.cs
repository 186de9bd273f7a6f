/*
 * Plays the cutting game through the Game harness with taps, waits, clicks and keys, then checks
 * pay events, panel texts and StaticsData counters. Pays collects each cut's value and critic flag
 * from OnShowCoinNum, so tests call it before the tap they measure. Boost managers and player-data
 * setters run between Game.Start and the tap to change pay or chop speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

public class WorldTests
{
	static StaticsData Statics => TSingleton<GameDataMgr>.S.GetStaticsData();

	// Each cut's pay as OnShowCoinNum sends it.
	static List<(double value, bool critic)> Pays()
	{
		var pays = new List<(double, bool)>();
		// The listener stays registered after Pays returns; p[0] is cast to double and p[1] to
		// bool.
		TSingleton<EventSystem>.S.Register(EventID.OnShowCoinNum, (k, p) => pays.Add(((double)p[0], (bool)p[1])));
		return pays;
	}

	/// <summary>
	/// The waiting food sits left of x = -3; FirstOrDefault yields null if none matches.
	/// </summary>
	static GameObject Food(bool waiting) => GameplayMgr.S.EntityRoot.GetComponentsInChildren<CutObjConfig>()
		.Select(c => c.gameObject).FirstOrDefault(f => f.transform.position.x < -3 == waiting);

	[Fact]
	public void ATapChopsForTheEnduranceTimeAndPaysEachCut()
	{
		Game.Start();
		var pays = Pays();
		Game.Do("tap", "wait 0.3");
		// Single fails unless exactly one cut landed in the first 0.3 s; which popup text holds
		// the value depends on the critic flag.
		var popup = Game.Text("UIRoot/CoinReward/" + (pays.Single().critic ? "m_CriticCoinNumText" : "m_TextCoinNum"));
		Assert.Equal(pays[0].value.MinifyFormat(), popup);
		Game.Do("wait 3");
		int cuts = pays.Count;
		// The count taken at 3.3 s must not grow over two more seconds, so one tap chops for a
		// bounded 6 or 7 cuts.
		Game.Do("wait 2");
		Assert.InRange(cuts, 6, 7);
		Assert.Equal(cuts, pays.Count);
		Assert.Equal(pays.Sum(p => p.value).MinifyFormat(), Game.Text("MainGamePanel/m_CoinNumText"));
		// The box bar fills one hundredth per cut, e.g. 7 cuts give 0.07.
		Assert.Equal(cuts / 100f, Game.Find("MainGamePanel/m_ClickProgressBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
		Assert.Equal(1, Statics.clickTime);
	}

	[Fact]
	public void AFoodCutToItsEndGivesWayToTheWaitingOneOnce()
	{
		Game.Start();
		int next = 0;
		TSingleton<EventSystem>.S.Register(EventID.OnCutNextObj, (k, p) => next++);
		GameObject cur = Food(false), waiting = Food(true);
		for (int i = 0; i < 100 && Statics.allFoodCutCount == 0; i++) Game.Do("tap", "wait 0.5");
		Game.Do("click MainGamePanel/m_ShopBtn", "click ShopPanel/m_FoodTab/1007/m_BoughtObj/m_UseBtn", "click ShopPanel/m_CloseBtn");
		Game.Do("tap", "wait 0.5", "tap", "wait 1.5");
		Assert.Equal((1, 1, 1), (next, Statics.allFoodCutCount, Statics.GetFoodCutData(1001).cutCount));
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
		// detect.
		Assert.True(cur == null);
		Assert.Equal(waiting, Food(false));
		// Only two foods exist at once, and the one spawned after the shop choice is checked by
		// its clone name.
		Assert.Equal("Eggplant(Clone)", Food(true).name);
		Assert.Equal(2, GameplayMgr.S.EntityRoot.GetComponentsInChildren<CutObjConfig>().Length);
		for (int i = 0; i < 100 && Statics.allFoodCutCount == 1; i++) Game.Do("tap", "wait 0.5");
		Assert.Equal((2, 2), (next, Statics.allFoodCutCount));
	}

	[Fact]
	public void TheHundredthCutPaysTheBoxRewardTwoSecondsLater()
	{
		Game.Start();
		var pays = Pays();
		for (int i = 0; i < 500 && Game.PlayerData.clickRewardTime == 0; i++) Game.Do("tap", "wait 0.1");
		int n = pays.Count;
		double coins = Game.PlayerData.GetCoinNum();
		var tip = Game.Find("MainGamePanel").transform.Find("m_AddClickCoinTipObj").gameObject;
		Game.Do("wait 1.8");
		Assert.False(tip.activeSelf);
		Game.Do("wait 0.3");
		// Coin gain minus the pays of cuts after the 100th leaves only the box reward.
		double reward = Game.PlayerData.GetCoinNum() - coins - pays.Skip(n).Sum(p => p.value);
		Assert.Equal((100, true), (n, tip.activeSelf));
		Assert.InRange(reward, 200, 320);
		Assert.Equal("+" + reward.MinifyFormat(), tip.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
		var bar = Game.Find("MainGamePanel/m_ClickProgressBar").GetComponent<UnityEngine.UI.Image>();
		// After the reward the bar counts cuts since the 100th against 150.
		Assert.Equal((pays.Count - n) / 150f, bar.fillAmount, 3);
	}

	[Fact]
	public void DebugKeysGiveDiamondsAndShowTheFirstAchievementToast()
	{
		Game.Start();
		Game.Do("key A", "wait 0.1", "key M", "wait 0.1");
		Assert.Equal("100", Game.Text("MainGamePanel/m_DiamondNumText"));
		Assert.True(Game.Find("AchievementToastPanel").activeInHierarchy);
		Assert.Equal(TSingleton<AchievementMgr>.S.GetAchievementData(1).description, Game.Text("AchievementToastPanel/m_DescribeText"));
	}

	[Fact]
	public void UnderTheCriticBoostEveryCutIsACriticTimesTheCriticValue()
	{
		Game.Start();
		Game.PlayerData.AddCriticValueLevel(5);
		TSingleton<BoostCriticMgr>.S.InitBoost();
		var pays = Pays();
		Game.Do("tap", "wait 3");
		Assert.NotEmpty(pays);
		// Level 1 plus 5 is critic level 6; every pay equals that level's critic value and is
		// flagged critical.
		Assert.All(pays, p => Assert.Equal((TDCriticValueTable.GetCriticValue(6), true), p));
		Assert.Equal(pays.Count, Statics.criticTime);
	}

	[Fact]
	public void ACutPaysPrestigeFactorTimesCutValueDoubledUnderTheValueBoost()
	{
		Game.Start();
		Game.PlayerData.OnUpgradePrestigeLevel(2);
		Game.PlayerData.AddFoodValueLevel(4);
		TSingleton<BoostValueMgr>.S.InitBoost();
		var pays = Pays();
		Game.Do("tap", "wait 3");
		// Prestige factor at level 3 times cut value at food level 1 + 4 = 5, doubled by the value
		// boost; critical cuts also multiply by the critic value at level 1.
		double pay = TDPrestigeConfigTable.GetFactor(3) * TDFoodValueTable.GetCutValue(5) * 2;
		Assert.NotEmpty(pays);
		Assert.All(pays, p => Assert.Equal(p.critic ? pay * TDCriticValueTable.GetCriticValue(1) : pay, p.value, 6));
	}

	static int CutsInHalfASecond(Action setup)
	{
		Game.Start();
		setup();
		var pays = Pays();
		Game.Do("tap", "wait 0.5");
		return pays.Count;
	}

	[Fact]
	public void TheSpeedLevelAndTheSpeedBoostShortenTheChop()
	{
		Assert.Equal(1, CutsInHalfASecond(() => { }));
		Assert.Equal(2, CutsInHalfASecond(() => TSingleton<BoostSpeedMgr>.S.InitBoost()));
		// Base speed gives 1 cut in half a second, the speed boost 2, and speed level 50 gives 4.
		Assert.Equal(4, CutsInHalfASecond(() => Game.PlayerData.AddKnifeSpeedLevel(49)));
	}
}
