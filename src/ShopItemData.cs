/*
 * Answers questions about one shop item: ownership and selection come from the shared ShopData,
 * while name, price and unlock level come from TDShopConfigTable by item id.
 */
using Qarth;
namespace SydaTia.Game
{
	public class ShopItemData
	{
		#region Declaration
		private int m_ItemId;

		private ShopItemType m_ShopItemType;

		private ShopData m_ShopData;

		#endregion

		#region Base

		public ShopItemData (int id, ShopItemType shopItemType)
		{
			m_ItemId = id;
			m_ShopItemType = shopItemType;
			// The ShopData reference is fetched once here and used for every later query.
			m_ShopData = TSingleton<GameDataMgr>.S.GetShopData ();
		}

		/// <summary>
		/// An item type other than Board, Food or Knife is reported as not bought; IsSelected does
		/// the same.
		/// </summary>
		public bool IsBought()
		{
			if (m_ShopItemType == ShopItemType.Board)
			{
				return m_ShopData.IsBoardBought(m_ItemId);
			}
			else if (m_ShopItemType == ShopItemType.Food)
			{
				return m_ShopData.IsFoodBought(m_ItemId);
			}
			else if (m_ShopItemType == ShopItemType.Knife)
			{
				return m_ShopData.IsKnifeBought(m_ItemId);
			}
			return false;
		}

		public bool IsSelected()
		{
			if (m_ShopItemType == ShopItemType.Board)
			{
				return m_ShopData.curSelectedBoardId == m_ItemId;
			}
			else if (m_ShopItemType == ShopItemType.Food)
			{
				return m_ShopData.curSelectedFoodId == m_ItemId;
			}
			else if (m_ShopItemType == ShopItemType.Knife)
			{
				return m_ShopData.curSelectedKnifeId == m_ItemId;
			}
			return false;
		}

		public string GetIconName()
		{
			return string.Empty;
		}

		public string GetItemName()
		{
			return TDShopConfigTable.GetItemName(m_ItemId);
		}

		/// <summary>
		/// Returns the configured cost. The controller reads it as gold, as a diamond count or as
		/// the number of ad views, depending on the cost type.
		/// </summary>
		public double GetPrice()
		{
			return TDShopConfigTable.GetUnlockCost(m_ItemId);
		}

		public int GetUnlockPrestigeLevel()
		{
			return TDShopConfigTable.GetUnlockPrestige(m_ItemId);
		}
		#endregion
	}
}
