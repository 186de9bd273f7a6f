/*
 * Holds only enum declarations; several are read by name or by position elsewhere, so renaming or
 * reordering members changes how saved keys and table data are understood.
 */
namespace SydaTia.Game
{
	// The game's enums: event keys, panel ids and the data kinds the tables name.
	public enum EventID
	{
		/// <summary>
		/// Some events carry arguments: KnifeController sends OnShowCoinNum with the coin value and
		/// whether the cut was critic.
		/// </summary>
		OnAchievementDone,
		OnAddCoinNum,
		OnAddDiamondNum,
		OnBoostCriticEnd,
		OnBoostCriticStart,
		OnBoostSpeedEnd,
		OnBoostSpeedStart,
		OnBoostValueEnd,
		OnBoostValueStart,
		OnCutNextObj,
		OnCutObj,
		OnFlyBoxDestroyed,
		OnFoodValueLevelUp,
		OnKnifeSpeedLevelUp,
		OnMainGameBtnPointDown,
		OnMainGameBtnPointUp,
		OnNewItemSelected,
		OnShopPanelClose,
		OnShopPanelOpen,
		OnShowCoinNum,
		OnUpgradeKinfeSpeedLevel,
		OnUpgradePrestigeLevel,
	}

	public enum UIID
	{
		MainGamePanel,
		SettingPanel,
		ShopPanel,
		AchievementPanel,
		AchievementToastPanel,
		ConfirmPanel,
		EffectActivePanel,
		LuckySpinPanel,
		PrestigePanel,
		TextToast,
		Tip,
		FlyBoxRewardPanel,
		UIClipPanel,
	}

	public enum SkillType { CriticRate, CriticValue, FoodValue, KnifeSpeed, OfflineTime, KnifeEndurance }

	public enum ShopItemType { Food, Knife, Board }

	/// <summary>
	/// The shop table's costType column is turned into this enum with Enum.Parse, which by default
	/// matches names case-sensitively, so each cell must spell a member exactly.
	/// </summary>
	public enum ShopItemCostType { Default, Gold, Diamond, AD }

	// All (0) is the overall row of the achievement table.
	public enum AchievementType
	{
		/// <summary>
		/// The achievement table's type column is matched against these names with Enum.Parse, so a
		/// cell such as PropertyLevel must keep its spelling here.
		/// </summary>
		All,
		ClickTime,
		CriticTime,
		CutAllFood,
		CutFood,
		UnlockFood,
		UnlockAllFood,
		UnlockKnife,
		UnlockAllKnife,
		UnlockAllTable,
		GetCoin,
		UseSpeedBoost,
		UseGoldBoost,
		UseCriticBoost,
		PropertyLevel,
		ResetTime,
	}

	// Food ids 1001..1024 in this order.
	public enum FoodType
	{
		Carrot, Cucumber, Banana, Sausage, Bread, Cheese, Eggplant, Corn, Lemon, Tomato, Apple, Pineapple,
		Watermelon, Potato, Onion, Pepper, Fish, Cake, Steak, Tofu, Mushroom, Radish, Zucchini, Ham,
	}
}
