/*
 * Checks the video boosts and the flying reward box by advancing time with Game.Do waits and
 * reading the timers, panels and statistics they leave. The buttons appear on timers counted from
 * Game.Start, so each wait length is tied to those timers, and changing a boost's duration or a
 * button's delay shifts the asserted windows. The tests also cover ads being unavailable, time
 * passing during a pause or a restart, and the box reward being granted only through its ad path.
 */
using Qarth;
using SydaTia.Game;
using Xunit;

public class BoostTests
{
	static BoostCriticMgr Speed => TSingleton<BoostSpeedMgr>.S;
	static StaticsData Stats => TSingleton<GameDataMgr>.S.GetStaticsData();
	const string SpeedBtn = "MainGamePanel/m_VideoBoostSpeedBtn", SpeedTime = "MainGamePanel/m_BoostSpeedTimeObj",
		CriticTime = "MainGamePanel/m_BoostCriticTimeObj", ValueTime = "MainGamePanel/m_BoostValueTimeObj";

	[Fact]
	public void TheSpeedVideoButtonStartsATimedBoostAndItsPanelCountsIt()
	{
		Game.Start();
		int cuts = 0;
		TSingleton<EventSystem>.S.Register(EventID.OnCutObj, (k, a) => cuts++);
		// The speed button is still absent at 39 s and present 2 s later; its click, one tap and
		// 1.5 s of boost must give six OnCutObj events.
		Game.Do("wait 39");
		Assert.Null(Game.Find(SpeedBtn));
		Game.Do("wait 2", "click " + SpeedBtn, "tap", "wait 1.5");
		Assert.True(Speed.IsBoosting);
		Assert.Equal(6, cuts);
		Assert.Null(Game.Find(SpeedBtn));
		// The confirm panel opened by the boost stays up, and the use count rises only once it is
		// closed.
		Game.Do("wait 2");
		Assert.Equal("00:58", Game.Text(SpeedTime + "/Text"));
		Assert.Equal(TDLanguageTable.Get("effect_active_knifespeed_title"), Game.Text("ConfirmPanel/m_TitleText"));
		Assert.Equal(0, Stats.useSpeedBoostTime);
		Game.Do("click ConfirmPanel/m_CloseBtn", "wait 1");
		Assert.Null(Game.Find("ConfirmPanel"));
		Assert.Equal(1, Stats.useSpeedBoostTime);
		// Counted from the click, 1.5 + 2 + 1 + 55 = 59.5 s of waits still show the timer; one
		// second later the boost has ended and its timer object is gone.
		Game.Do("wait 55");
		Assert.NotNull(Game.Find(SpeedTime));
		Game.Do("wait 1");
		Assert.False(Speed.IsBoosting);
		Assert.Null(Game.Find(SpeedTime));
	}

	[Fact]
	public void TheValueAndCriticBoostsMakeEveryCutADoubledCriticForTheirTimes()
	{
		Game.Start();
		// The critic button is clicked at 91 s and the value button 30 s later, so both boosts run
		// when the tap lands; the coins must equal three times the critic count kept in the
		// statistics.
		Game.Do("wait 91", "click MainGamePanel/m_VideoBoostCriticBtn", "click ConfirmPanel/m_CloseBtn", "wait 30",
			"click MainGamePanel/m_VideoBoostValueBtn", "click ConfirmPanel/m_CloseBtn", "tap", "wait 3.5");
		Assert.True(Stats.criticTime > 0);
		Assert.Equal(3 * Stats.criticTime, Game.PlayerData.GetCoinNum());
		Assert.Equal(1, Stats.useCriticBoostTime);
		Assert.Equal(1, Stats.useGoldBoostTime);
		// Counted from the critic click, its timer is still shown after 88.5 s of waits and gone
		// at 90.5 s; the value timer, from its own click, is still shown at 118.5 s and gone at
		// 120.5 s.
		Game.Do("wait 55");
		Assert.NotNull(Game.Find(CriticTime));
		Game.Do("wait 2");
		Assert.Null(Game.Find(CriticTime));
		Assert.False(TSingleton<BoostCriticMgr>.S.IsBoosting);
		Game.Do("wait 58");
		Assert.NotNull(Game.Find(ValueTime));
		Game.Do("wait 2");
		Assert.Null(Game.Find(ValueTime));
		Assert.False(TSingleton<BoostValueMgr>.S.IsBoosting);
	}

	[Fact]
	public void WithoutAdsTheTimersOnlyRearm()
	{
		Game.Start();
		// With ads unavailable nothing shows at 41 s; once ads return the box is shown 91 s in,
		// and the speed button is absent at 159 s but present at 161 s, so its timer kept rearming
		// while hidden.
		AdsMgrExtend.AdsAvailable = false;
		Game.Do("wait 41");
		Assert.Null(Game.Find(SpeedBtn));
		Assert.Null(Game.Find("MainGamePanel/FlyableBox(Clone)"));
		AdsMgrExtend.AdsAvailable = true;
		Game.Do("wait 50");
		Assert.NotNull(Game.Find("MainGamePanel/FlyableBox(Clone)"));
		Game.Do("wait 68");
		Assert.Null(Game.Find(SpeedBtn));
		Game.Do("wait 2");
		Assert.NotNull(Game.Find(SpeedBtn));
	}

	[Fact]
	public void ABoostCountsTimeAwayResumesAfterARestartAndIsNotRestarted()
	{
		Game.Start();
		// The pause command lets one second pass while paused, and the boost reads 59 left
		// afterwards.
		Game.Do("wait 41", "click " + SpeedBtn, "click ConfirmPanel/m_CloseBtn", "pause 1");
		Assert.Equal(59, Speed.GetLeftTime());
		Game.Restart();
		Assert.True(Speed.IsBoosting);
		Assert.NotNull(Game.Find(SpeedTime));
		int left = Speed.GetLeftTime();
		Assert.InRange(left, 56, 59); // by the clock, to the second, since the start
		// A second click 41 s after the restart leaves the count down by exactly 41 instead of
		// restarting it, while the use count rises to 2.
		Game.Do("wait 41", "click " + SpeedBtn, "click ConfirmPanel/m_CloseBtn");
		Assert.Equal(left - 41, Speed.GetLeftTime());
		Assert.Equal(2, Stats.useSpeedBoostTime);
		// Worked example: with left at 58, the 41 s take it to 17, the wait of 15 to 2, and the
		// paused second to 1; it ends one second later and stays ended after a restart.
		Game.Do($"wait {left - 43}", "pause 1");
		Assert.Equal(1, Speed.GetLeftTime());
		Game.Do("wait 1");
		Assert.False(Speed.IsBoosting);
		Assert.Null(Game.Find(SpeedTime));
		Game.Restart();
		Assert.False(Speed.IsBoosting);
	}

	[Fact]
	public void TheFlyBoxPanelGivesDiamondsAfterTheAdAndItsTrailAndOtherwiseOnlyHides()
	{
		Game.Start();
		const string box = "MainGamePanel/FlyableBox(Clone)";
		// The box first appears between 29 and 31 s, flies off within 5 s untapped, and is back
		// within the next 60 s, when its button is clicked.
		Game.Do("wait 29");
		Assert.Null(Game.Find(box));
		Game.Do("wait 2");
		Assert.NotNull(Game.Find(box));
		Game.Do("wait 5");
		Assert.Null(Game.Find(box)); // flown by untapped: the timer re-arms all the same
		Game.Do("wait 60", "click " + box + "/m_Button");
		Assert.Null(Game.Find(box));
		Game.Do("click FlyBoxRewardPanel/m_AdBtn", "wait 1");
		Assert.Null(Game.Find("FlyBoxRewardPanel"));
		// The 100 diamonds arrive between 0.5 and 1 s after the effect panel is closed, and the
		// main panel's diamond text shows them.
		Game.Do("click EffectActivePanel/m_CloseBtn", "wait 0.5");
		Assert.Equal(0, Game.PlayerData.GetDiamondNum());
		Game.Do("wait 0.5");
		Assert.Equal(100, Game.PlayerData.GetDiamondNum());
		Assert.Equal("100", Game.Text("MainGamePanel/m_DiamondNumText"));
		// Each other way to dismiss the reward panel (close, cancel, Escape) hides it with the
		// count still 100; each round waits 59 s for the box to return.
		foreach (var hide in new[] { "click FlyBoxRewardPanel/m_CloseBtn", "click FlyBoxRewardPanel/m_CancelBtn", "key Escape" })
		{
			Game.Do("wait 59", "click " + box + "/m_Button");
			Assert.NotNull(Game.Find("FlyBoxRewardPanel"));
			Game.Do(hide, "wait 1");
			Assert.Null(Game.Find("FlyBoxRewardPanel"));
			Assert.Equal(100, Game.PlayerData.GetDiamondNum());
		}
	}
}
