/*
 * Builds the achievement list once, then on every open fills the header with either one selected
 * achievement's details or the overall completion bar. OnUIInit creates one AchievementItem per
 * entry in AchievementMgr, and each item's list position equals its achievement id. Items call
 * back into OnSelectedItem, which caches that achievement's data and redraws the header. While the
 * panel is open, OnAchievementDone events unlock the matching item. The close button hides the
 * panel with animation, and when the hide finishes the panel closes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class AchievementPanel : AbstractAnimPanel
    {
		[SerializeField]
		private Button m_CloseBtn;
		[SerializeField]
		private Transform m_ItemContentRoot;
		[SerializeField]
		private Transform m_AllProgressRoot;
		[SerializeField]
		private Image m_Icon;
		[SerializeField]
		private Text m_TitleText;
		[SerializeField]
		private Text m_DescribeText;
		[SerializeField]
		private Text m_AllDescribeText;
		[SerializeField]
		private Text m_GlobalText;
		[SerializeField]
		private Image m_ProgressImg;
		[SerializeField]
		private Image m_AllProgressImg;
		[SerializeField]
		private Text m_ProgressText;
		[SerializeField]
		private Text m_AllProgressText;
		[SerializeField]
		private Transform m_ProgressRoot;
		[SerializeField]
		private Transform m_ItemRoot;
		[SerializeField]
		private GameObject m_ItemObj;
		/// <summary>
		/// Index of the selected item, starting at 0. Any value not above 0 makes the header show
		/// overall progress instead of item details.
		/// </summary>
		private int m_CurrentItemId;
		/// <summary>
		/// Set in OnSelectedItem and read by RefreshItemContent, which only runs when the selected
		/// id is above 0.
		/// </summary>
		private AchievementMgr.AchievementData m_CurrentData;
		private List<AchievementItem> m_ItemCtrs;

		public int CurrentItemId {
			get {
				return m_CurrentItemId;
			}
		}
		protected override void OnUIInit()
        {
            base.OnUIInit();
			m_TitleText.text = TDLanguageTable.Get("achievement_title");
			m_CloseBtn.onClick.AddListener(delegate
			{
				HideSelfWithAnim();
			});
			m_ItemCtrs = new List<AchievementItem>();
			GameObject item = null;
			AchievementMgr.AchievementData data;
			int count = TSingleton<AchievementMgr>.S.GetAchievementCount();
			Log.i("Achievement count is: " + count);
			// Index i is both the position in m_ItemCtrs and the achievement id given to the item,
			// so later lookups by id index this list directly.
			for (int i = 0; i < count; i++) {
				item = GameObject.Instantiate(m_ItemObj, m_ItemRoot);		
				int col = i;                                             
				data = TSingleton<AchievementMgr>.S.GetAchievementData(col);
				item.GetComponent<AchievementItem>().Init(col, data.isDone, this);
				m_ItemCtrs.Add(item.GetComponent<AchievementItem>());	
				Log.i("Achievement item is created: " + data.type.ToString());
			}
		}

		protected override void OnPanelOpen(params object[] args)
        {
			base.OnPanelOpen(args);
			// Registered on each open so that achievements finished while the panel is shown
			// unlock their item at once.
			this.RegisterEvent(EventID.OnAchievementDone, HandleEvent);
			RefreshTopContent();
			// After reopening, re-marks the previous selection. Item 0 is skipped, matching the
			// check in RefreshTopContent.
			if (m_CurrentItemId > 0) {
				m_ItemCtrs[m_CurrentItemId].CheckSelected();             
			}
			// Unlock state is re-read for every item on each open, since achievements can finish
			// while the panel is closed.
			for (int i = 0; i < m_ItemCtrs.Count; i++) {
				m_ItemCtrs[i].CheckUnlock(TSingleton<AchievementMgr>.S.GetAchievementData(i).isDone);
			}
		}

		private void HandleEvent(int id, params object[] args)
        {
            switch ((EventID)id)
            {
                case EventID.OnAchievementDone:
                    if (args != null)
                    {
                        // The event's first argument is the finished AchievementData; item i shows id i.
                        var data = (AchievementMgr.AchievementData)args[0];
						m_ItemCtrs[data.id].CheckUnlock(true);
                    }
                    break;
            }
        }

		protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

		public void OnSelectedItem(int id) 
		{
			m_CurrentItemId = id;
			m_CurrentData = TSingleton<AchievementMgr>.S.GetAchievementData(m_CurrentItemId);
			if (m_CurrentData == null) 
			{
				Log.e("ach item data is null");
			}
			RefreshTopContent();
		}

		private void RefreshTopContent() 
		{
			// Hides one header section by scaling it to zero rather than deactivating it: the item
			// details for ids above 0, the overall summary otherwise.
			if (m_CurrentItemId > 0) 
			{
				m_AllProgressRoot.localScale = Vector3.zero;
				m_ItemContentRoot.localScale = Vector3.one;
				RefreshItemContent();
			} else {
				m_AllProgressRoot.localScale = Vector3.one;
				m_ItemContentRoot.localScale = Vector3.zero;
				RefreshAllProgress();
			}
		}  

		private void RefreshItemContent() 
		{
			m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_item_" + m_CurrentItemId);
			m_DescribeText.text = m_CurrentData.description;
			m_ProgressImg.fillAmount = m_CurrentData.CurProgressPercent;
			// A finished achievement hides the progress bar and shows its global finish figure in
			// the localized text. An unfinished one clears that text.
			if (m_CurrentData.isDone)
			{
				m_ProgressRoot.localScale = Vector3.zero;
				m_GlobalText.text = string.Format(TDLanguageTable.Get("achievement_finishdata"), m_CurrentData.globalFinish);
			}
			else
			{
				m_ProgressRoot.localScale = Vector3.one;
				m_GlobalText.text = "";
			}
			string finishValue = m_CurrentData.finishValue;
            string curValue = m_CurrentData.curValue.ToString();
            // Coin goals are stored as strings and parsed to double so both sides go through
            // MinifyFormat; a non-numeric finishValue makes double.Parse throw.
            if (m_CurrentData.type == AchievementType.GetCoin)
            {
				finishValue = StringHelper.MinifyFormat(double.Parse(m_CurrentData.finishValue));
				curValue = StringHelper.MinifyFormat(m_CurrentData.curValue);
            }
			m_ProgressText.text = curValue + "/" + finishValue;
		}

		private void RefreshAllProgress()
        {
			m_AllDescribeText.text = TDLanguageTable.Get("AchieveAll_Detail");
			// The denominator is the config table count minus one. With 10 rows and 3 finished,
			// the bar fills 3/9 (about 0.33) and the text reads 3/9.
			m_AllProgressImg.fillAmount = (float)TSingleton<AchievementMgr>.S.GetFinishAchievementCount() / (float)(TDAchievementConfigTable.count - 1);
			m_AllProgressText.text = TSingleton<AchievementMgr>.S.GetFinishAchievementCount() + "/" + (TDAchievementConfigTable.count - 1);
        }
    }
}
