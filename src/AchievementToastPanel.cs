using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Shows the AchievementData it is opened with for two seconds, then closes and lets
	/// AchievementToastMgr show the next queued one.
	/// </summary>
	public class AchievementToastPanel : AbstractPanel
	{
		[SerializeField] private Image m_Icon;
		[SerializeField] private Text m_DescribeText;

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			var data = (AchievementMgr.AchievementData)args[0];
			m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_item_" + data.id);
			m_DescribeText.text = data.description;
			this.CallWithDelay(() =>
			{
				CloseSelfPanel();
				TSingleton<AchievementToastMgr>.S.OnLastAchievementToastPanelClosed();
			}, 2f);
		}
	}
}
