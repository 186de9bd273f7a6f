/*
 * Drives the settings panel: music and sound toggles, a feedback mail form, and a statistics page
 * of the player's progress. Init, run from OnUIInit, wires the button listeners, fills every title
 * text from the language table and draws the first stats. OnPanelOpen redraws the stats each time
 * the panel opens, so the numbers follow play done since the last opening. Audio state lives in
 * AudioMgr.S, not in the panel, so UpdateUI re-reads it after every toggle. Closing runs in two
 * steps: HideSelfWithAnim starts the hide animation, and OnPanelHideComplete then closes the
 * panel.
 */
using DG.Tweening;
using Qarth;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class SettingPanel : AbstractAnimPanel
	{
		#region Declaration

		/// <summary>
		/// Each toggle has an on image and an off image; UpdateUI shows exactly one of each pair.
		/// </summary>
		[SerializeField] private Button m_MusicBtn;
		[SerializeField] private Button m_SoundBtn;
		[SerializeField] private Image m_SoundOnImage;
		[SerializeField] private Image m_SoundOffImage;
		[SerializeField] private Image m_MusicOnImage;
		[SerializeField] private Image m_MusicOffImage;
		[SerializeField] private Button m_CloseBtn;

		/// <summary>
		/// Knob images that UpdateUI slides sideways to show a toggle's state.
		/// </summary>
		[SerializeField] private Image m_SoundCircle;
		[SerializeField] private Image m_MusicCircle;

		[SerializeField] private Text m_SettingTitleText;
		[SerializeField] private Text m_SoundText;
		[SerializeField] private Text m_MusicText;

		[SerializeField] private Text m_FeedbackTitleText;
		/// <summary>
		/// Text the player typed; SendFeedback reads it as the mail body.
		/// </summary>
		[SerializeField] private Text m_FeedbackContent;
		[SerializeField] private Text m_FeedbackBtnText;
		[SerializeField] private Button m_FeedbackBtn;

		[SerializeField] private Text m_DataTitle;
		[SerializeField] private Text m_Section1Title;
		[SerializeField] private Text m_Section2Title;
		[SerializeField] private Text m_Section3Title;
		[SerializeField] private Text m_Section4Title;

		/// <summary>
		/// Title texts are set once in Init; detail texts and bar fills are rewritten by
		/// RefreshDataContent.
		/// </summary>
		[SerializeField] private Text m_DataGoldTitle;
		[SerializeField] private Text m_DataGoldDetail;
		[SerializeField] private Text m_DataDiamondTitle;
		[SerializeField] private Text m_DataDiamondDetail;
		[SerializeField] private Text m_CutCountTitle;
		[SerializeField] private Text m_CutCountDetail;
		[SerializeField] private Text m_CutFoodCountTitle;
		[SerializeField] private Text m_CutFoodCountDetail;
		[SerializeField] private Text m_CriticCutCountTitle;
		[SerializeField] private Text m_CriticCutCountDetail;
		[SerializeField] private Text m_FoodUnlockTitle;
		[SerializeField] private Text m_FoodUnlockDetail;
		[SerializeField] private Image m_FoodUnlockBar;
		[SerializeField] private Text m_KnifeUnlockTitle;
		[SerializeField] private Text m_KnifeUnlockDetail;
		[SerializeField] private Image m_KnifeUnlockBar;
		[SerializeField] private Text m_TableUnlockTitle;
		[SerializeField] private Text m_TableUnlockDetail;
		[SerializeField] private Image m_TableUnlockBar;
		[SerializeField] private Text m_ResetTimeTitle;
		[SerializeField] private Text m_ResetTimeDetail;
		[SerializeField] private Image m_ResetTimeBar;
		[SerializeField] private Text m_FoodLevelTitle;
		[SerializeField] private Text m_FoodLevelDetail;
		[SerializeField] private Image m_FoodLevelBar;
		[SerializeField] private Text m_CriticRateLevelTitle;
		[SerializeField] private Text m_CriticRateLevelDetail;
		[SerializeField] private Image m_CriticRateLevelBar;
		[SerializeField] private Text m_CriticValueLevelTitle;
		[SerializeField] private Text m_CriticValueLevelDetail;
		[SerializeField] private Image m_CriticValueLevelBar;
		[SerializeField] private Text m_OfflineLevelTitle;
		[SerializeField] private Text m_OfflineLevelDetail;
		[SerializeField] private Image m_OfflineLevelBar;
		[SerializeField] private Text m_AutoCutLevelTitle;
		[SerializeField] private Text m_AutoCutLevelDetail;
		[SerializeField] private Image m_AutoCutLevelBar;
		#endregion

		#region Base

		/// <summary>
		/// Stats are redrawn here as well as in Init, so a reopened panel does not show stale
		/// numbers.
		/// </summary>
		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			this.OpenDependPanel(EngineUI.MaskPanel);
			RefreshDataContent();
		}

		protected override void OnUIInit()
		{
			base.OnUIInit();
			Init();
		}

		/// <summary>
		/// UpdateUI runs first so the toggles match the stored audio settings before any click.
		/// </summary>
		private void Init()
		{
			UpdateUI();
			m_MusicBtn.onClick.AddListener(() =>
			{
                AudioMgr.S.PlaySound("Sound_ButtonClick");

                // The flag is flipped first and UpdateUI runs after, so the images and knob show
                // the new value.
                AudioMgr.S.isMusicEnable = !AudioMgr.S.isMusicEnable;
				UpdateUI();
			});
			m_SoundBtn.onClick.AddListener(() =>
			{
                AudioMgr.S.PlaySound("Sound_ButtonClick");

                AudioMgr.S.isSoundEnable = !AudioMgr.S.isSoundEnable;
				UpdateUI();
			});
			m_CloseBtn.onClick.AddListener(() => {
                AudioMgr.S.PlaySound("Sound_Close");
                // Only starts the hide animation; OnPanelHideComplete does the actual close.
                HideSelfWithAnim();
			});

			m_FeedbackBtn.onClick.AddListener(() =>
			{
                AudioMgr.S.PlaySound("Sound_ButtonClick");

                SendFeedback();
			});

			//Set text
			m_SettingTitleText.text = TDLanguageTable.Get("setting_title");
			m_SoundText.text = TDLanguageTable.Get("setting_sound");
			m_MusicText.text = TDLanguageTable.Get("setting_music");

			m_FeedbackTitleText.text = TDLanguageTable.Get ("Setting_FeedbackTitle");
			m_FeedbackBtnText.text = TDLanguageTable.Get ("Setting_FeedbackBtn");

			// Each title is looked up by its key in TDLanguageTable, so the text follows the
			// active language.
			m_DataTitle.text = TDLanguageTable.Get("data_title");
			m_Section1Title.text = TDLanguageTable.Get("data_section1");
			m_Section2Title.text = TDLanguageTable.Get("data_section2");
			m_Section3Title.text = TDLanguageTable.Get("data_section3");
			m_Section4Title.text = TDLanguageTable.Get("data_section4");

			m_DataGoldTitle.text = TDLanguageTable.Get("data_goldtitle");
			m_DataDiamondTitle.text = TDLanguageTable.Get("data_diamondtitle");
			m_CutCountTitle.text = TDLanguageTable.Get("data_cutcount");
			m_CutFoodCountTitle.text = TDLanguageTable.Get("data_cutthingcount");
			m_CriticCutCountTitle.text = TDLanguageTable.Get("data_criticcutcount");
			m_FoodUnlockTitle.text = TDLanguageTable.Get("data_foodunlock");
			m_KnifeUnlockTitle.text = TDLanguageTable.Get("data_knifeunlock");
			m_TableUnlockTitle.text = TDLanguageTable.Get("data_tableunlock");
			m_ResetTimeTitle.text = TDLanguageTable.Get("data_resettime");
			m_FoodLevelTitle.text = TDLanguageTable.Get("data_foodvalue");
			m_CriticRateLevelTitle.text = TDLanguageTable.Get("data_criticrate");
			m_CriticValueLevelTitle.text = TDLanguageTable.Get("data_criticvalue");
			m_OfflineLevelTitle.text = TDLanguageTable.Get("data_offline");
			m_AutoCutLevelTitle.text = TDLanguageTable.Get("data_autocut");

			RefreshDataContent();
		}
		/// <summary>
		/// Sets images and knob from AudioMgr on every call, so it works whether or not anything
		/// changed.
		/// </summary>
		private void UpdateUI()
		{
			m_MusicOffImage.enabled = !AudioMgr.S.isMusicEnable;
			m_MusicOnImage.enabled = AudioMgr.S.isMusicEnable;
			m_SoundOffImage.enabled = !AudioMgr.S.isSoundEnable;
			m_SoundOnImage.enabled = AudioMgr.S.isSoundEnable;
			// The knob sits at x = 27 when the setting is on and at x = -27 when it is off.
			if(AudioMgr.S.isMusicEnable)
			{
				m_MusicCircle.rectTransform.anchoredPosition = new Vector2(27,0);
			}
			else
			{
				m_MusicCircle.rectTransform.anchoredPosition = new Vector2(-27,0);
			}
			if(AudioMgr.S.isSoundEnable)
			{
				m_SoundCircle.rectTransform.anchoredPosition = new Vector2(27,0);
			}
			else
			{
				m_SoundCircle.rectTransform.anchoredPosition = new Vector2(-27,0);
			}
		}

		/// <summary>
		/// The close waits until the hide animation has finished, so the animation can play out.
		/// </summary>
		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}

		private void SendFeedback()
		{
			string feedbackContent = m_FeedbackContent.text;
			// An empty field sends nothing, so clicking with no text does not mail a blank
			// message.
			if(feedbackContent != "")
			{
				Qarth.TSingleton<Qarth.MailMgr>.S.SendFeedbackMail ("User", "Game", feedbackContent);
			}
		}

		/// <summary>
		/// The back key hides the panel the same way the close button does, but plays no close
		/// sound.
		/// </summary>
		public override BackKeyCodeResult OnBackKeyDown()
		{
			HideSelfWithAnim ();
			return BackKeyCodeResult.PROCESS;
		}

		/// <summary>
		/// Reads player, statistics and shop data from GameDataMgr. The total gold goes through
		/// StringHelper.MinifyFormat; the other counts are shown as plain integers.
		/// </summary>
		public void RefreshDataContent()
		{
			PlayerInfoData playerData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
			StaticsData staticsData = TSingleton<GameDataMgr>.S.GetStaticsData();
			ShopData shopData = TSingleton<GameDataMgr>.S.GetShopData();

			m_DataGoldDetail.text = StringHelper.MinifyFormat(playerData.totalGetCoinNum);
			m_DataDiamondDetail.text = playerData.totalGetDiamond.ToString();

			m_CutCountDetail.text = staticsData.clickTime.ToString();
			m_CutFoodCountDetail.text = staticsData.allFoodCutCount.ToString();
			m_CriticCutCountDetail.text = staticsData.criticTime.ToString();

			// current and total are reused for each row, and every row fills one detail text and
			// one bar.
			int current = 0;
			int total = 1;

			current= shopData.GetUnlockedFoodCount();
			// Each total is a constant written here, not read from data. A current above its total
			// shows, for example, "30/24", while Unity clamps the bar's fillAmount to 1.
			total = 24;
			m_FoodUnlockDetail.text = GetPercentString(current, total);
			m_FoodUnlockBar.fillAmount = GetPercentAmount(current, total);

			current= shopData.GetUnlockedKnifeCount();
			total = 24;
			m_KnifeUnlockDetail.text = GetPercentString(current, total);
			m_KnifeUnlockBar.fillAmount = GetPercentAmount(current, total);

			current= shopData.GetUnlockedTableCount();
			total = 21;
			m_TableUnlockDetail.text = GetPercentString(current, total);
			m_TableUnlockBar.fillAmount = GetPercentAmount(current, total);

			current = playerData.prestigeLevel;
			total = 13;
			m_ResetTimeDetail.text = GetPercentString(current, total);
			m_ResetTimeBar.fillAmount = GetPercentAmount(current, total);

			current = playerData.foodValuelLevel;
			total = 2500;
			m_FoodLevelDetail.text = GetPercentString(current, total);
			m_FoodLevelBar.fillAmount = GetPercentAmount(current, total);

			current = playerData.knifeCriticLevel;
			total = 1500;
			m_CriticRateLevelDetail.text = GetPercentString(current, total);
			m_CriticRateLevelBar.fillAmount = GetPercentAmount(current, total);

			current = playerData.criticValueLevel;
			total = 1500;
			m_CriticValueLevelDetail.text = GetPercentString(current, total);
			m_CriticValueLevelBar.fillAmount = GetPercentAmount(current, total);

			current = playerData.offlineTimeLevel;
			total = 2000;
			m_OfflineLevelDetail.text = GetPercentString(current, total);
			m_OfflineLevelBar.fillAmount = GetPercentAmount(current, total);

			current = playerData.knifeSpeedLevel;
			total = 50;
			m_AutoCutLevelDetail.text = GetPercentString(current, total);
			m_AutoCutLevelBar.fillAmount = GetPercentAmount(current, total);
		}

		/// <summary>
		/// Despite its name it returns a fraction string, not a percentage: (6, 24) gives "6/24".
		/// </summary>
		public string GetPercentString(int current, int total)
		{
			return current.ToString () + "/" + total.ToString ();
		}

		public float GetPercentAmount(int current, int total)
		{
			// Both values are cast to float before dividing. Integer division would give 6 / 24 =
			// 0, while this gives 0.25.
			return (float)current / (float)total;
		}
		#endregion

	}
}
