/*
 * Runs one shop slot: it binds a ShopItemView to a ShopItemData and handles buying, equipping and
 * display state. The constructor marks items whose cost type is Default as already bought. Init
 * then fills the texts and wires the buy, use and icon listeners. A purchase can be paid in gold,
 * in diamonds or by watching ads. Success records the purchase through OnItemBought and equips the
 * item right away through OnUseBtnClicked. Equipping broadcasts OnNewItemSelected, and every
 * registered controller refreshes its widgets, so the slot that lost the selection switches back
 * to its bought state.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class ShopItemController : IEntityController
	{
		#region Declaration

		private int m_ItemId;

		private ShopItemType m_ItemType;

		private ShopItemView m_View;

		private ShopItemData m_Data;

		private ShopItemCostType m_CostType;

		/// <summary>
		/// Refreshed by RefreshWidgets; prestige below the item's unlock level means locked.
		/// </summary>
		private bool m_IsLocked;

		#endregion

		#region Base

		public ShopItemController (ShopItemView view, ShopItemType shopItemType)
		{
			m_ItemId = view.ItemId;
			m_ItemType = shopItemType;
			m_View = view;
			m_Data = new ShopItemData (view.ItemId, shopItemType);
			m_CostType = TDShopConfigTable.GetCostType(m_ItemId);
			// A Default cost type means the item needs no purchase, so it is recorded in the shop
			// data as bought as soon as the slot is built.
			if (m_CostType == ShopItemCostType.Default)
			{
                if(shopItemType == ShopItemType.Board)        
					TSingleton<GameDataMgr>.S.GetShopData().OnBoardBought(m_ItemId);               
				else if(shopItemType == ShopItemType.Food)
					TSingleton<GameDataMgr>.S.GetShopData().OnFoodBought(m_ItemId);     
				else if(shopItemType == ShopItemType.Knife)
					TSingleton<GameDataMgr>.S.GetShopData().OnKnifeBought(m_ItemId);
			}
		}

		public void Init()
		{
			m_View.NameText.text = m_Data.GetItemName();
			m_View.PriceText.text = StringHelper.MinifyFormat(m_Data.GetPrice());
			m_View.InUsingText.text = TDLanguageTable.Get("shop_inuse");
			m_View.BoughtText.text = TDLanguageTable.Get("shop_owned");
			// The unlock prestige level is inserted into the localized format string for the lock
			// tip.
			m_View.LockTip.text = string.Format(TDLanguageTable.Get("shop_unlocktip"), TDShopConfigTable.GetUnlockPrestige(m_ItemId));
            m_View.ItemIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(TDShopConfigTable.GetIconName(m_ItemId));
            m_View.ItemIcon.SetNativeSize();
			// Runs after the plain price is written: for ad items it overwrites that price with
			// the watched/needed count.
			SetADPriceText();

			var btnImage = m_View.BuyBtn.GetComponent<UnityEngine.UI.Image>();
			if (m_CostType == ShopItemCostType.Diamond)
			{
				btnImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("common_diamond_btn");
			}

			//Register button click evet
			m_View.ItemIcon.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener(() =>
			{
				// Clicking the icon of an item that is not owned does nothing, so the icon cannot
				// equip an unbought item.
				if (m_Data.IsBought())
				{
					OnUseBtnClicked();
				}

			});
			m_View.BuyBtn.onClick.AddListener (() => {
				bool isBoughtSuccess = false;
				// Gold: the purchase succeeds only if the coin balance covers the full price, and
				// the price is then deducted as a negative add. Otherwise a "no gold" tip opens.
				if (m_CostType == ShopItemCostType.Gold){
					if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >= m_Data.GetPrice()) {
						isBoughtSuccess = true;
						TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(-m_Data.GetPrice());
					}
					else {
						TMonoSingleton<UIMgr>.S.OpenPanel(UIID.Tip, TDLanguageTable.Get("common_nogold"));
					}
				}
				else if (m_CostType == ShopItemCostType.Diamond)
				{
					// For diamond items the price is truncated to an int before it is compared and
					// deducted.
					var diamondPrice = (int)m_Data.GetPrice();
					if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetDiamondNum() >= diamondPrice) {
						isBoughtSuccess = true;
						TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(-diamondPrice);
					}
					else {
						TMonoSingleton<UIMgr>.S.OpenPanel(UIID.Tip, TDLanguageTable.Get("common_nodiamond"));
					}
				}
				else if (m_CostType == ShopItemCostType.AD){   
					// An ad is shown only when one is ready, and the purchase finishes later in
					// OnAdComplete, so isBoughtSuccess stays false here.
					if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName ()) 
					{
                        AudioMgr.S.PlaySound("Sound_LevelUp");
                        AdDisplayer.Builder ().SetForceShow(true).SetOnAdShowResultCallback(OnAdComplete).SetPlacementID("MainReward").Show ("ShopItemAD");
					}
				}
				// A successful gold or diamond purchase also equips the item at once.
				if (isBoughtSuccess) {
					OnItemBought ();
					OnUseBtnClicked ();
				}
			});
			m_View.UseBtn.onClick.AddListener (() =>
			{
				OnUseBtnClicked();
			});

			// Gold items keep the default buy icon; only ad and diamond items swap it.
			if (m_CostType == ShopItemCostType.AD){
				m_View.BuyIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("common_video");
			}
			else if (m_CostType == ShopItemCostType.Diamond){
				m_View.BuyIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("common_diamond");
			}
			m_View.BuyIcon.SetNativeSize();

			RefreshWidgets();
			RegisterEvents();
		}

		/// <summary>
		/// Board and knife selections also rebuild the world (LoadBoard, ChangeKnifeModel); food
		/// selection only records the choice.
		/// </summary>
		private void OnUseBtnClicked()
		{
            if (m_ItemType == ShopItemType.Board)
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnBoardSelected(m_ItemId);
                TSingleton<WorldController>.S.LoadBoard();
            }
            else if (m_ItemType == ShopItemType.Food)
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnFoodSelected(m_ItemId);
            }
            else if (m_ItemType == ShopItemType.Knife)
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnKnifeSelected(m_ItemId);
                TSingleton<WorldController>.S.ChangeKnifeModel();
            }
            RefreshWidgets();
			// The broadcast reaches every controller registered in RegisterEvents, this one
			// included, so all slots redraw their selected and bought states.
			TSingleton<Qarth.EventSystem>.S.Send(EventID.OnNewItemSelected, m_ItemType);
        }

        /// <summary>
        /// Records ownership in ShopData and reports the unlock to AchievementMgr, then redraws
        /// this slot.
        /// </summary>
        private void OnItemBought ()
		{
            if (m_ItemType == ShopItemType.Board)
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnBoardBought(m_ItemId);
				TSingleton<AchievementMgr>.S.OnTableUnlocked();
            }
            else if (m_ItemType == ShopItemType.Food)
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnFoodBought(m_ItemId);
				TSingleton<AchievementMgr>.S.OnFoodUnlocked (m_ItemId);
			}
            else if (m_ItemType == ShopItemType.Knife)
            {
				TSingleton<GameDataMgr>.S.GetShopData().OnKnifeBought(m_ItemId);
				TSingleton<AchievementMgr>.S.OnKnifeUnlocked (m_ItemId);
			}
            RefreshWidgets();
        }

		private void SetADPriceText()
		{
			if (m_CostType == ShopItemCostType.AD)
			{
				var curCount = TSingleton<GameDataMgr>.S.GetShopData().GetCurADCount(m_ItemId);
				// For ad items the price is the number of views needed, e.g. "1/3" after one of
				// three views.
				m_View.PriceText.text = curCount + "/" + m_Data.GetPrice();
			}
		}

		/// <summary>
		/// Counts only shows that both displayed and rewarded. Worked example with a price of 3:
		/// after the second counted view the count read back is 2, so the label becomes "2/3".
		/// After the third it reaches 3, and the item is bought and equipped.
		/// </summary>
		private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId) 
		{
			if (isShowSuccess && isRewardSuccess) 
			{
				TSingleton<GameDataMgr>.S.GetShopData().OnWatchAdToBuy(m_ItemId);
				var curCount = TSingleton<GameDataMgr>.S.GetShopData().GetCurADCount(m_ItemId);
				var targetNum = (int)m_Data.GetPrice();
				if (curCount >= targetNum)
				{
					OnItemBought();
					OnUseBtnClicked();                   
				}
				else
				{
					SetADPriceText();
				}
			}
		}

		/// <summary>
		/// Both events trigger a redraw: a new selection can change this slot's selected state, and
		/// a prestige increase can unlock it.
		/// </summary>
		private void RegisterEvents()
		{
			TSingleton<Qarth.EventSystem>.S.Register(EventID.OnNewItemSelected, HandleEvent);
			TSingleton<Qarth.EventSystem>.S.Register(EventID.OnUpgradePrestigeLevel, HandleEvent);
		}

		private void UnregisterEvents()
		{
			TSingleton<Qarth.EventSystem>.S.UnRegister(EventID.OnNewItemSelected, HandleEvent);
			TSingleton<Qarth.EventSystem>.S.UnRegister(EventID.OnUpgradePrestigeLevel, HandleEvent);
		}

		private void HandleEvent(int key, params object[] param)
		{
			switch (key)
			{
				case (int)EventID.OnNewItemSelected:
				case (int)EventID.OnUpgradePrestigeLevel:
					RefreshWidgets();
					break;
			}
		}

		/// <summary>
		/// Locked is checked first, so a locked item shows as locked even if it is owned. Example:
		/// prestige 2 with unlock level 3 gives locked.
		/// </summary>
		private void RefreshWidgets()
		{
			var unlockLevel = m_Data.GetUnlockPrestigeLevel();
			m_IsLocked = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel < unlockLevel;
			if (m_IsLocked)
			{
				m_View.SetLocked();
				return;
			}
			var isBought = m_Data.IsBought();
			if (isBought)
			{
				var isSelected = m_Data.IsSelected();
				if (isSelected)
				{
					m_View.SetSelected();
				}
				else
				{
					m_View.SetBought();
				}
			}
			else
			{
				m_View.SetUnBought();
			}
		}

		public void Update()
		{

		}

		/// <summary>
		/// Removes the event handlers registered in Init, so the event system no longer refreshes
		/// this slot.
		/// </summary>
		public void Release()
		{
			UnregisterEvents();
		}

		public void Reset()
		{
		}
		#endregion
	}
}
