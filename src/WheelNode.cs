/*
 * Represents one wheel slice. SetIndex turns a slot index into table id 1001+index, loads that
 * config, sets the icon sprite at its native size and fills the reward text through RefreshValue,
 * which the controller also calls on later refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class WheelNode : MonoBehaviour
    {
        [SerializeField] private Text m_RewardText;
        [SerializeField] private Image m_RewardIcon;
        [SerializeField] private Image m_RewardMask;

        public Image RewardMask { get { return m_RewardMask; } }
        private int m_Id;
        private TDLuckyWheel m_Config;

        public void SetIndex(int index)
        {
            // Must be called before RefreshValue, which dereferences m_Config.
            m_Id = 1001 + index;
            InitUI();
        }
        private void InitUI()
        {
            m_Config = TDLuckyWheelTable.GetData(m_Id);
            m_RewardIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_Config.resName);
            m_RewardIcon.SetNativeSize();
            RefreshValue();
        }

        public void RefreshValue()
        {
            // Level rewards show the property label plus the raw value, Diamond and Gold show "+"
            // with the minified amount, and any other itemContent leaves the text unchanged.
            switch (m_Config.itemContent)
            {
                case "AutoCutSpeedLv":
                case "FoodValueLv":
                    m_RewardText.text = TDLanguageTable.Get("lucky_property_text") + m_Config.GetRewardValue;
                    break;
                case "Diamond":
                case "Gold":
                    double value = m_Config.GetRewardValue;
                    m_RewardText.text = "+" + StringHelper.MinifyFormat(value);
                    break;
            }
        }
    }
}
