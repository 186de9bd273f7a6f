using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Offers the next prestige level: its coin factor and cost. Buying it resets the skills.
	/// </summary>
	public class PrestigePanel : AbstractAnimPanel
	{
		/// <summary>
		/// The last row of the prestige table.
		/// </summary>
		private const int MaxLevel = 13;

		[SerializeField] private Text m_FactorText;
		[SerializeField] private Text m_CostText;
		[SerializeField] private Button m_ConfirmBtn;
		[SerializeField] private Button m_CloseBtn;

		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_CloseBtn.onClick.AddListener(() =>
			{
				AudioMgr.S.PlaySound("Sound_Close");
				HideSelfWithAnim();
			});
			m_ConfirmBtn.onClick.AddListener(OnConfirmBtnClicked);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			OpenDependPanel(EngineUI.MaskPanel);
			int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel;
			// At the top level there is no next level: the current factor shows and nothing is sold.
			bool isTop = level >= MaxLevel;
			m_ConfirmBtn.interactable = !isTop;
			m_FactorText.text = "x" + TDPrestigeConfigTable.GetFactor(isTop ? level : level + 1);
			m_CostText.text = isTop ? TDLanguageTable.Get("prestige_max") : StringHelper.MinifyFormat(TDPrestigeConfigTable.GetUpgradeCost(level + 1));
		}

		private void OnConfirmBtnClicked()
		{
			var data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
			double cost = TDPrestigeConfigTable.GetUpgradeCost(data.prestigeLevel + 1);
			if (data.GetCoinNum() < cost)
			{
				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TextToast, TDLanguageTable.Get("common_nogold"));
				return;
			}
			AudioMgr.S.PlaySound("Sound_LevelUp");
			data.AddCoinNum(-cost);
			// The level is raised before the achievement check, which reads it.
			data.OnUpgradePrestigeLevel(1);
			TSingleton<AchievementMgr>.S.OnUpgradePrestige();
			HideSelfWithAnim();
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}

		public override BackKeyCodeResult OnBackKeyDown()
		{
			HideSelfWithAnim();
			return BackKeyCodeResult.PROCESS;
		}
	}
}
