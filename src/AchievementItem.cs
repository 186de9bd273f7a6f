using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// One achievement in the panel's list: its icon, a lock while unfinished and a frame while
	/// selected. A tap selects it.
	/// </summary>
	public class AchievementItem : MonoBehaviour
	{
		[SerializeField] private Image m_Icon;
		[SerializeField] private GameObject m_LockObj;
		[SerializeField] private GameObject m_SelectedObj;
		private int m_Id;
		private AchievementPanel m_Panel;

		public void Init(int id, bool isDone, AchievementPanel panel)
		{
			m_Id = id;
			m_Panel = panel;
			// Clones share one name; the id tells them apart.
			gameObject.name = "Item" + id;
			m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_item_" + id);
			GetComponent<Button>().onClick.AddListener(() =>
			{
				m_Panel.OnSelectedItem(m_Id);
				CheckSelected();
			});
			m_SelectedObj.SetActive(false);
			CheckUnlock(isDone);
		}

		/// <summary>
		/// Shows the frame on the panel's selected item and hides it on its siblings.
		/// </summary>
		public void CheckSelected()
		{
			foreach (var item in transform.parent.GetComponentsInChildren<AchievementItem>())
			{
				item.m_SelectedObj.SetActive(item.m_Id == m_Panel.CurrentItemId);
			}
		}

		public void CheckUnlock(bool isDone)
		{
			m_LockObj.SetActive(!isDone);
		}
	}
}
