/*
 * Holds inspector-wired references for the wheel UI and exposes them read-only for
 * WheelController, which does all the logic. Init is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelView :MonoBehaviour
    {
        [SerializeField] private Transform m_WheelItemRoot;
        [SerializeField] private Text m_AdWheelBtnText;
        [SerializeField] private WheelNode m_NodePrefeb;
        [SerializeField] private Text m_DiamondCostText;
        [SerializeField] private Button m_AdWheelBtn;
        [SerializeField] private Button m_DiamondBtn;
        public Transform WheelItemRoot { get { return m_WheelItemRoot; } }
        public Text AdWheelBtnText { get { return m_AdWheelBtnText; } }
        
        public WheelNode NodePrefeb { get { return m_NodePrefeb; } }
        public Text DiamondCostText { get { return m_DiamondCostText; } }

        public Button AdWheelBtn { get { return m_AdWheelBtn; } }
        public Button DiamondBtn { get { return m_DiamondBtn; } }


        public void Init()
        {
        }

        /// <summary>
        /// Shows or hides both spin buttons together; whether they are clickable is set separately
        /// by WheelController.RefreshUI.
        /// </summary>
        public void SetBtnShow(bool show)
        {
            m_AdWheelBtn.gameObject.SetActive(show);
            m_DiamondBtn.gameObject.SetActive(show);
        }
    }
}
