/*
 * Offers a box reward of 100 diamonds for watching a rewarded ad. OnUIInit sets fixed texts and
 * wires the close and cancel buttons to hide the panel. The ad button logs an analytics event and
 * shows the ad if one is ready. OnAdComplete hides the panel and, only when the ad both showed and
 * rewarded, opens a top panel whose close callback plays a diamond trail and then credits the
 * diamonds.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class FlyBoxRewardPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_RewardIcon;
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_DescribeText;
        [SerializeField]
        private Text m_CancelText;
        [SerializeField]
        private Text m_AdBtnText;
        [SerializeField]
        private Text m_GoldText;
        [SerializeField]
        private Button m_AdBtn;
        [SerializeField]
        private Button m_CancelBtn;
        [SerializeField]
        private Button m_CloseBtn;
        /// <summary>
        /// Diamonds added when the trail effect finishes; nothing in this class changes the amount.
        /// </summary>
        private int m_RewardDiamond = 100;

		protected override void OnUIInit()
        {
            base.OnUIInit();
            m_TitleText.text = "宝箱";
            m_CancelText.text = "放弃";
            m_AdBtnText.text = "好的";
            
            m_CloseBtn.onClick.AddListener(delegate
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_Close");
                HideSelfWithAnim();
            });
            m_CancelBtn.onClick.AddListener(delegate
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_Close");
                HideSelfWithAnim();
            });
            m_AdBtn.onClick.AddListener(delegate
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("c_click_ad", "ADMonsterBox");
                // The click is logged even when no ad is ready. In that case nothing else happens
                // and the panel stays open.
                if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                    AdDisplayer.Builder().SetForceShow(true)
                    .SetOnAdShowResultCallback(OnAdComplete)
                    .SetPlacementID("MainReward")
                    .Show("ADFlyBox");
                }
            });
        }

        private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            // The panel hides on every result, including an ad that failed or gave no reward.
            HideSelfWithAnim();
            if (isShowSuccess && isRewardSuccess)
            {
                // The position is copied into a local, so the later callback starts the trail from
                // where the box is at this moment.
                var boxEffectPos = transform.position;
				// Arguments map by position: empty background, content image name, localized
				// title, empty description, localized button text, and the trail delegate as the
				// close callback. The confirm callback is left null.
				TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.EffectActivePanel, null, new ConfirmPanelData(
					"", "Asset name", TDLanguageTable.Get("Feedback_ShopPurchase_Title"), "", TDLanguageTable.Get("description"), delegate {
						TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("DiamondEffect", boxEffectPos, TMonoSingleton<EffectMgr>.S.diamondPos, delegate
                    {
                        TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(m_RewardDiamond);
                    });
                    }));
            }
        }

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			OpenDependPanel(EngineUI.MaskPanel);
		}

		protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

		public override BackKeyCodeResult OnBackKeyDown()
		{
			HideSelfWithAnim();
			// The back key hides the panel with the same animation and reports the key as handled.
			return BackKeyCodeResult.PROCESS;
		}

	}
}
