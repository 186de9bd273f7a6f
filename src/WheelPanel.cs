/*
 * Panel that hosts the wheel. OnUIInit creates a WheelController bound to the inspector view, sets
 * the tip text and wires close to the hide animation. Each open resets the ad spins to 5 on a new
 * day or restores the saved count, then refreshes the wheel's buttons and labels.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelPanel : AbstractAnimPanel
    {
        [SerializeField] private WheelView m_View;
        [SerializeField] private Button m_CloseBtn;
        [SerializeField] private Text m_TipText;
        private PlayerInfoData m_Data;
        private WheelController m_Controller;
        private DayCheckHelper m_DayCheckHelper;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_Data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            m_Controller = new WheelController();
            m_Controller.Init(m_View);
            m_DayCheckHelper = new DayCheckHelper();
            m_TipText.text = TDLanguageTable.Get("lucky_tip");
            m_CloseBtn.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // After Check, newDay decides whether the saved ad count is replaced by a fresh 5.
            m_DayCheckHelper.Check();
            if (m_DayCheckHelper.newDay)
            {
                m_Controller.AdCount = 5;
                PlayerPrefs.SetInt("adwheelcount", 5);
            }
            else
            {
                // Falls back to 5 when nothing has been saved yet.
                m_Controller.AdCount = PlayerPrefs.GetInt("adwheelcount", 5);
            }
            m_Controller.RefreshUI();            
        }
        /// <summary>
        /// After the hide animation finishes, the panel closes itself.
        /// </summary>
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
        private void HandleEvent(int id, params object[] param)
        {
            EventID eventId = (EventID)id;
        }
        private void RefreshUI()
        {
        }
    }
}
