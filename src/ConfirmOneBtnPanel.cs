/*
 * Shows a one-button confirmation dialog filled from a ConfirmPanelData passed as the first open
 * argument. OnPanelOpen opens the mask panel, stores the confirm callback and calls Refresh, which
 * sets the images and texts and rewires both buttons. Close runs the data's close callback and
 * plays the close sound, while confirm runs the stored confirm callback. Both then hide with
 * animation; when the hide finishes the panel closes, and OnClose clears the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Qarth;

namespace SydaTia.Game
{
	public class ConfirmOneBtnPanel : AbstractAnimPanel
	{
        [SerializeField]
		private Image m_BgImage;
        [SerializeField]
		private Text m_TitleText;
        [SerializeField]
		private Text m_DescriptionText;
        [SerializeField]
		private Image m_ContentImage;
        [SerializeField]
		private Button m_CloseBtn;
        [SerializeField]
		private Button m_ConfirmBtn;
        private Action m_ConfirmDelegate;

		protected override void OnUIInit()
		{
			base.OnUIInit();
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			OpenDependPanel(EngineUI.MaskPanel);
			// Callers must pass a ConfirmPanelData as the first argument. A different type fails
			// the cast, and an empty args array fails the index.
			ConfirmPanelData data = (ConfirmPanelData)args[0];
			m_ConfirmDelegate = data.confirmCallback;
			Refresh(data);
		}

        protected override void OnPanelShowComplete()
        {
            base.OnPanelShowComplete();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

        protected override void OnClose()
        {
            base.OnClose();
            m_ConfirmDelegate = null;
        }

        private void Refresh(ConfirmPanelData data)
        {
            // A sprite is replaced only when a name is given. An empty name leaves whatever sprite
            // the image already had.
            if (string.IsNullOrEmpty(data.bgImageName) == false)
            {
                m_BgImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(data.bgImageName);
            }
            if (string.IsNullOrEmpty(data.contentImageName) == false)
            {
                m_ContentImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(data.contentImageName);
            }
            m_TitleText.text = data.titleText;
            m_DescriptionText.text = data.descriptionText;
            // Listeners are cleared first because Refresh runs on every open. Without this, each
            // reopen would add another handler and also fire the old callbacks.
            m_CloseBtn.onClick.RemoveAllListeners();
            m_CloseBtn.onClick.AddListener(delegate
            {
                if (data.closeCallback != null) 
                {
                    data.closeCallback();
                }
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_Close");
                HideSelfWithAnim();
            });
            m_ConfirmBtn.onClick.RemoveAllListeners();
            m_ConfirmBtn.onClick.AddListener(delegate
            {
                // Reads the field rather than the captured data, so the callback no longer runs
                // once OnClose has set it to null.
                if (m_ConfirmDelegate != null)
                {
                    m_ConfirmDelegate();
                }
                HideSelfWithAnim();
            });
        }

        private void HandleEvent(int id, params object[] param)
        {
        }
    }

    /// <summary>
    /// Holds dialog content and callbacks. Both callbacks default to null, and the panel checks for
    /// null before calling them.
    /// </summary>
    public class ConfirmPanelData 
    {
        public string bgImageName = string.Empty;
        public string titleText = string.Empty;
        public string descriptionText = string.Empty;
        public string contentImageName = string.Empty;
        public string btnText = string.Empty;
        public Action closeCallback;
        public Action confirmCallback;
        public ConfirmPanelData(string bgImageName, string contentImageName, string titleText, string descriptionText, string btnText, Action closeCallback = null, Action confirmCallback = null) 
        {
            this.bgImageName = bgImageName;
            this.contentImageName = contentImageName;
            this.titleText = titleText;
            this.descriptionText = descriptionText;
            this.btnText = btnText;
            this.closeCallback = closeCallback;
            this.confirmCallback = confirmCallback;
        }
    }
}
