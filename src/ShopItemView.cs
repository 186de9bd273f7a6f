/*
 * Holds the scene references for one shop slot and shows which of four states it is in: locked,
 * unbought, bought or selected. Each Set method turns on exactly one of the four state objects and
 * sets the icon tint. ShopItemController fills the texts through the properties and picks the
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Qarth;

namespace SydaTia.Game
{
	public class ShopItemView : MonoBehaviour
	{
		#region Declarations

		/// <summary>
		/// Set per slot in the inspector; ShopItemController reads it at construction to look up
		/// config and shop data.
		/// </summary>
		[SerializeField] private int m_ItemId = -1;

		[SerializeField] private Image m_ItemIcon;

		[SerializeField] private Text m_NameText;

		[SerializeField] private GameObject m_BuyObj;

		[SerializeField] private GameObject m_InUsingObj;

		[SerializeField] private GameObject m_BoughtObj;

		[SerializeField] private GameObject m_LockedObj;

		[SerializeField] private Button m_BuyBtn;

		[SerializeField] private Button m_UseBtn;

		/// <summary>
		/// A TextMeshPro text, unlike the other labels, which are UI Text.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_PriceText;


		[SerializeField] private Image m_BuyIcon;

		[SerializeField] private Text m_InUsingText;

		[SerializeField] private Text m_BoughtText;

		[SerializeField] private Text m_LockTipText;
		#endregion

		#region Base

		//Getter / Setter
		public Image ItemIcon {
			get { return m_ItemIcon; }
			set { m_ItemIcon = value; }
		}

		public Text NameText {
			get { return m_NameText; }
			set { m_NameText = value; }
		}

		public GameObject BuyObj {
			get { return m_BuyObj; }
			set { m_BuyObj = value; }
		}

		public GameObject InUsingObj {
			get { return m_InUsingObj; }
			set { m_InUsingObj = value; }
		}

		public GameObject BoughtObj {
			get { return m_BoughtObj; }
			set { m_BoughtObj = value; }
		}

		public Button BuyBtn {
			get { return m_BuyBtn; }
			set { m_BuyBtn = value; }
		}

		public TextMeshProUGUI PriceText {
			get { return m_PriceText; }
			set { m_PriceText = value; }
		}

		public Image BuyIcon {
			get { return m_BuyIcon; }
			set { m_BuyIcon = value; }
		}

		public Text InUsingText {
			get { return m_InUsingText; }
			set { m_InUsingText = value; }
		}

		public Text BoughtText {
			get { return m_BoughtText; }
			set { m_BoughtText = value; }
		}

		public int ItemId {
			get { return m_ItemId; }
			set { m_ItemId = value; }
		}

		public Button UseBtn {
			get { return m_UseBtn; }
			set { m_UseBtn = value; }
		}

		public GameObject LockedObj {
			get { return m_LockedObj; }
			set { m_LockedObj = value; }
		}

		public Text LockTip {
			get { return m_LockTipText; }
			set { m_LockTipText = value; }
		}

		/// <summary>
		/// Grays the icon and shows only the locked object, which hides the buy and use controls.
		/// </summary>
		public void SetLocked()
		{
			ItemIcon.color = new Color(140f/255f, 140f/255f, 140f/255f);
			LockedObj.SetActive(true);

			InUsingObj.SetActive(false);
			BuyObj.SetActive(false);          
			BoughtObj.SetActive(false);
		}

		/// <summary>
		/// Restores the icon's full color and shows only the in-use object.
		/// </summary>
		public void SetSelected()
		{
			ItemIcon.color = Color.white;
			InUsingObj.SetActive(true);

			BuyObj.SetActive(false);
			BoughtObj.SetActive(false);
			LockedObj.SetActive(false);
		}

		/// <summary>
		/// Shows only the buy object, which contains the buy button and price.
		/// </summary>
		public void SetUnBought()
		{
			ItemIcon.color = Color.white;
			InUsingObj.SetActive(false);
			BuyObj.SetActive(true);

			BoughtObj.SetActive(false);
			LockedObj.SetActive(false);
		}

		/// <summary>
		/// Shows only the owned object, which is where the use button can equip the item.
		/// </summary>
		public void SetBought()
		{
			ItemIcon.color = Color.white;
			InUsingObj.SetActive(false);
			BuyObj.SetActive(false);

			BoughtObj.SetActive(true);
			LockedObj.SetActive(false);
		}

		#endregion
	}
}
