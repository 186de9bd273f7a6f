/*
 * Drives the main panel's upgrade buttons through the Game harness and checks player data, texts
 * and sprites after each click. Each test calls Game.Start first, then sets coins or levels
 * through Game.PlayerData before clicking. The last test builds the six button data classes
 * directly and checks their milestone progress without clicks.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests
{
	/// <summary>
	/// Child names under MainGamePanel; Sprite appends them to a path, so each must match the scene
	/// hierarchy exactly.
	/// </summary>
	static readonly string[] Buttons = { "m_FoodValueBtn", "m_KnifeEnduraceBtn", "m_KnifeSpeedBtn", "m_OfflineTimeBtn", "m_KnifeCriticBtn", "m_KnifeCriticValueBtn" };

	static string Sprite(string btn) => Game.Find("MainGamePanel/" + btn + "/m_BtnImage").GetComponent<Image>().sprite.name;

	[Fact]
	public void AnUpgradeTakesItsCostRaisesTheLevelAndRefreshesTheButton()
	{
		Game.Start();
		// With no coins every button shows the disabled sprite, and adding 100 swaps all six, so
		// the sprite follows the coin count rather than a click.
		Assert.All(Buttons, b => Assert.Equal("main_unable_button", Sprite(b)));
		Game.PlayerData.AddCoinNum(100);
		Assert.All(Buttons, b => Assert.Equal("main_btn", Sprite(b)));

		Game.Do("click MainGamePanel/m_OfflineTimeBtn/m_Button");
		// The first offline-time upgrade costs 30 (100 to 70), and the cost label then shows the
		// next price, 34.
		Assert.Equal(70, Game.PlayerData.GetCoinNum());
		Assert.Equal(2, Game.PlayerData.offlineTimeLevel);
		Assert.Equal("2", Game.Text("MainGamePanel/m_OfflineTimeBtn/m_LevelText"));
		Assert.Equal("34", Game.Text("MainGamePanel/m_OfflineTimeBtn/m_UpgradeCostText"));
		Assert.Equal("61 min offline", Game.Text("MainGamePanel/m_OfflineTimeBtn/m_ValueText"));
		// Level 2 with milestones every 25 levels gives (2 - 1) / 24 = 1/24, compared to three
		// decimals.
		Assert.Equal(1 / 24f, Game.Find("MainGamePanel/m_OfflineTimeBtn/m_ProgressBar").GetComponent<Image>().fillAmount, 3);
		Assert.Equal("70", Game.Text("MainGamePanel/m_CoinNumText"));

		Game.Do("click MainGamePanel/m_FoodValueBtn/m_Button");
		// Food value costs 10 at level 1, taking coins from 70 to 60.
		Assert.Equal(60, Game.PlayerData.GetCoinNum());
		Assert.Equal(2, TSingleton<AchievementMgr>.S.GetAchievementData(33).curValue);
		Assert.Equal("1.08/cut", Game.Text("MainGamePanel/m_FoodValueBtn/m_ValueText"));
	}

	[Fact]
	public void ShortOfCoinsTheClickOnlyShowsAToastThatGoesByItself()
	{
		Game.Start();
		Game.PlayerData.AddCoinNum(20);
		Game.Do("click MainGamePanel/m_KnifeCriticValueBtn/m_Button");
		Assert.Equal(20, Game.PlayerData.GetCoinNum());
		Assert.Equal(1, Game.PlayerData.criticValueLevel);
		Assert.Equal("1", Game.Text("MainGamePanel/m_KnifeCriticValueBtn/m_LevelText"));
		Assert.Equal(TDLanguageTable.Get("common_nogold"), Game.Text("TextToast/m_Text"));
		Game.Do("wait 2");
		// After two seconds the toast object is gone, not just hidden, since Find then returns
		// null.
		Assert.Null(Game.Find("TextToast"));
	}

	[Fact]
	public void ProgressRunsFromTheLastMilestoneToTheNextAndIsFullAtAMilestone()
	{
		Game.Start();
		var d = Game.PlayerData;
		// levels per row, then the progress that each class shows at them (milestones every 10 or 25 levels)
		var ten = new[] { (1, 0f), (5, 4 / 9f), (10, 1f), (15, 0.5f), (20, 1f) };
		var quarter = new[] { (1, 0f), (13, 0.5f), (25, 1f), (30, 0.2f), (50, 1f) };
		foreach (var (level, p) in ten)
		{
			d.foodValuelLevel = d.knifeSpeedLevel = level;
			Assert.Equal(p, new MainGameButtonFoodValueData().GetBigUpgradeProgress(), 4);
			Assert.Equal(p, new MainGameButtonKnifeSpeedData().GetBigUpgradeProgress(), 4);
		}
		foreach (var (level, p) in quarter)
		{
			d.offlineTimeLevel = d.knifeCriticLevel = d.criticValueLevel = d.knifeEnduranceLevel = level;
			Assert.Equal(p, new MainGameButtonOfflineTimeData().GetBigUpgradeProgress(), 4);
			Assert.Equal(p, new MainGameButtonKnifeCriticData().GetBigUpgradeProgress(), 4);
			Assert.Equal(p, new MainGameButtonKnifeCriticValueData().GetBigUpgradeProgress(), 4);
			Assert.Equal(p, new MainGameButtonKnifeEnduranceData().GetBigUpgradeProgress(), 4);
		}
	}
}
