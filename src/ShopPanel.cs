/*
 * Shop panel with food, knife and board tabs driven by three toggles. OnUIInit localizes the tab
 * labels, wires the close button and toggles, initializes all tabs and leaves only the food tab
 * visible. On open it fills in the coin and diamond balances and subscribes to the add-coin and
 * add-diamond events so the texts follow later changes. After the hide animation it unsubscribes,
 * broadcasts the close event and closes itself, mirroring the open broadcast.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShopPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_CloseBtn;
        [SerializeField] private Text m_TextCoinNum;
        [SerializeField] private Text m_TextDiamondNum;

        [SerializeField] private Toggle m_ToggleFood;
        [SerializeField] private Toggle m_ToggleKnife;
        [SerializeField] private Toggle m_ToggleBoard;
        [SerializeField] private Text m_TextFood;
        [SerializeField] private Text m_TextKnife;
        [SerializeField] private Text m_TextBoard;
        [SerializeField] private FoodTab m_FoodTab;
        [SerializeField] private KnifeTab m_KnifeTab;
        [SerializeField] private BoardTab m_BoardTab;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_TextFood.text = TDLanguageTable.Get("shop_tab1");
            m_TextKnife.text = TDLanguageTable.Get("shop_tab2");
            m_TextBoard.text = TDLanguageTable.Get("shop_tab3");
            // Close only starts the hide animation; unsubscribing and closing happen in
            // OnPanelHideComplete once it finishes.
            m_CloseBtn.onClick.AddListener(() =>
            {
                AudioMgr.S.PlaySound("Sound_Close");
                HideSelfWithAnim();
            });
            // Each toggle shows its tab when switched on and hides it when switched off; the click
            // sound plays only on the switch-on.
            m_ToggleFood.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    AudioMgr.S.PlaySound("Sound_ButtonClick");
                    m_FoodTab.gameObject.SetActive(true);
                }
                else
                {
                    m_FoodTab.gameObject.SetActive(false);
                }
            });

            m_ToggleKnife.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    AudioMgr.S.PlaySound("Sound_ButtonClick");
                    m_KnifeTab.gameObject.SetActive(true);
                }
                else
                {
                    m_KnifeTab.gameObject.SetActive(false);
                }
            });

            m_ToggleBoard.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    AudioMgr.S.PlaySound("Sound_ButtonClick");
                    m_BoardTab.gameObject.SetActive(true);
                }
                else
                {
                    m_BoardTab.gameObject.SetActive(false);
                }
            });

            // All three tabs run Init before two are hidden, so each is set up even if it is never
            // opened; the food tab stays as the visible one.
            m_FoodTab.Init();
            m_KnifeTab.Init();
            m_BoardTab.Init();
            m_KnifeTab.gameObject.SetActive(false);
            m_BoardTab.gameObject.SetActive(false);
        }

        private void RefreshDiamondText()
        {
            // Diamonds are shown as a plain integer, while coins go through MinifyFormat for a
            // compact form.
            m_TextDiamondNum.text = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetDiamondNum().ToString();
        }

        private void RefreshCoinText()
        {
            m_TextCoinNum.text = StringHelper.MinifyFormat(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum());
        }

        /// <summary>
        /// Balances are read fresh on open because changes made while the panel was closed were not
        /// heard.
        /// </summary>
        protected override void OnPanelOpen(params object[] args)
        {            
            base.OnPanelOpen(args);
            RefreshCoinText();
            RefreshDiamondText();
            // Subscribing here and unsubscribing in OnPanelHideComplete keeps HandleEvent active
            // only while the panel is shown.
            RegisterEvents();
            EventSystem.S.Send(EventID.OnShopPanelOpen);
        }

        protected override void OnPanelHideComplete()
        {
            // Unsubscribing comes first so no refresh reaches a panel that is closing.
            UnregisterEvents();
            EventSystem.S.Send(EventID.OnShopPanelClose);
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        private void RegisterEvents()
        {
            EventSystem.S.Register(EventID.OnAddCoinNum, HandleEvent);
            EventSystem.S.Register(EventID.OnAddDiamondNum, HandleEvent);
        }

        private void UnregisterEvents()
        {
            EventSystem.S.UnRegister(EventID.OnAddCoinNum, HandleEvent);
            EventSystem.S.UnRegister(EventID.OnAddDiamondNum, HandleEvent);
        }

        /// <summary>
        /// Converts the raw id back to an EventID; ids other than the two registered ones do
        /// nothing, and param is ignored.
        /// </summary>
        private void HandleEvent(int id, params object[] param)
        {
            EventID eventId = (EventID)id;
            switch (eventId)
            {
                case EventID.OnAddCoinNum:
                    RefreshCoinText();
                    break;
                case EventID.OnAddDiamondNum:
                    RefreshDiamondText();
                    break;
            }
        }
    }
}
