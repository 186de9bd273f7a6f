/*
 * Checks a new game's main panel: zero coins, an x1 ratio, food value level 1 and the knife entity
 * in the world.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void NewGameOpensTheMainPanelWithANewSave()
	{
		Game.Start();
		Assert.Equal("0", Game.Text("MainGamePanel/m_CoinNumText"));
		Assert.Equal("x1", Game.Text("MainGamePanel/m_CoinRatioText"));
		Assert.Equal("1", Game.Text("MainGamePanel/m_FoodValueBtn/m_LevelText"));
		Assert.NotNull(Game.Find("GameplayMgr/EntityRoot/Knife(Clone)"));
	}
}
