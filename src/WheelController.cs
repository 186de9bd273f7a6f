/*
 * Runs a lucky wheel whose slices come from table ids starting at 1001. Init(WheelView) builds one
 * node per reward, spaced evenly around the wheel, and then the parameterless Init wires the ad
 * and diamond buttons. Either button leads to StartWheel, which rolls a reward, spins the wheel so
 * that slice ends at rest, and dims every slice. WheelComplete highlights the winner, opens a
 * feedback panel and grants the reward. m_IsRotating is shared by StartWheel, WheelComplete and
 * RefreshUI, and keeps both buttons disabled during a spin.
 */
using System.Collections.Generic;
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class WheelController : IEntityController
    {
        private WheelModel m_Model;
        private WheelView m_View;
        private bool m_IsRotating = false;
        private PlayerInfoData m_Data;
        /// <summary>
        /// Remaining ad spins; the panel sets it on open and it is saved under "adwheelcount" after
        /// each rewarded ad.
        /// </summary>
        private int m_AdCount = 0;
        private List<Image> m_ItemMask;
        private List<WheelNode> m_Nodes;

        public int AdCount
        {
            get { return m_AdCount; }
            set { m_AdCount = value; }
        }

        public void Init(WheelView view)
        {
            m_View = view;
            m_Model = new WheelModel();
            // InitWheel must run before Init, because RefreshUI at the end of Init loops over
            // m_Nodes.
            InitWheel();
            Init();
        }

        public void Init()
        {
            m_Data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            m_View.Init();
            m_View.AdWheelBtn.onClick.AddListener(() =>
            {
                
                DataAnalysisMgr.S.CustomEvent("c_click_ad", "AdWheel");
                // If no ad is ready, the click only logs the analytics event.
                if (AdsMgrExtend.S.AdsIsReadyByName())
                {
                    AudioMgr.S.PlaySound("Sound_ButtonClick");
                    AdDisplayer.Builder()
                           .SetForceShow(true)
                           .SetOnAdShowResultCallback(OnAdComplete)
                            .SetPlacementID("MainReward")
                           .Show("AdWheel");
                }
            });
            m_View.DiamondBtn.onClick.AddListener(() =>
            {
                // The cost is deducted before the spin; RefreshUI disables this button whenever
                // the balance is below the cost.
                m_Data.AddDiamondNum(-m_Model.CostDiamondCount);
                StartWheel();                
            });
            m_View.DiamondCostText.text = m_Model.CostDiamondCount.ToString();
            RefreshUI();
        }

        private void InitWheel()
        {
            m_ItemMask = new List<Image>();
            // Integer division: with 6 rewards, each slice spans 60 degrees and node i is rotated
            // 60*i.
            int perAngle = 360 / m_Model.RewardCount;
            m_Nodes = new List<WheelNode>();
            for (int i = 0; i < m_Model.RewardCount; i++)
            {
                GameObject item = GameObject.Instantiate(m_View.NodePrefeb.gameObject, m_View.WheelItemRoot.transform, false);
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.Euler(0, 0, perAngle * i);
                // SetIndex maps slot i to config id 1001+i, the same offset that StartWheel and
                // WheelComplete subtract.
                item.GetComponent<WheelNode>().SetIndex(i);
                m_ItemMask.Add(item.GetComponent<WheelNode>().RewardMask);
                m_Nodes.Add(item.GetComponent<WheelNode>());
            }
            // The template node is hidden so only the clones show.
            m_View.NodePrefeb.gameObject.SetActive(false);
        }


        private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                StartWheel();
                // The count drops only when the ad was both shown and rewarded, and it is saved so
                // it can be restored later on the same day.
                m_AdCount--;
                PlayerPrefs.SetInt("adwheelcount", m_AdCount);
                m_View.AdWheelBtnText.text = TDLanguageTable.Get("lucky_free_text") + m_AdCount.ToString() + "/" + 5;
            }
        }

        private void StartWheel()
        {
            m_IsRotating = true;
            // Example: reward 1003 with 6 slices gives (1003-1001)*60 = 120 and a target of 1680
            // degrees; the node rotated +120 then sits at 1800, a whole number of turns.
            // FastBeyond360 keeps the extra full turns instead of taking the shortest path.
            int rewardId = TDLuckyWheelTable.CalcReward(RandomHelper.Range(0, 100));
            int perAngle = 360 / m_Model.RewardCount;
            perAngle = (rewardId - 1001) * perAngle;
            m_View.WheelItemRoot.DORotate(new Vector3(0, 0, 1800 - perAngle), 3.5f, RotateMode.FastBeyond360).SetEase(Ease.OutCirc).OnComplete(WheelComplete);
            // Stored as the tween starts; WheelComplete reads it 3.5 seconds later.
            m_Model.RewardId = rewardId;
            // All slices are dimmed for the spin; WheelComplete lightens only the winner.
            for (int i = 0; i < m_ItemMask.Count; i++)
            {
                m_ItemMask[i].color = new Color(0, 0, 0, 0.3019608f);
            }
            // m_IsRotating is already true at this point, so this call disables both buttons.
            RefreshUI();
        }

        private void WheelComplete()
        {
            m_IsRotating = false;
            int index = m_Model.RewardId - 1001;
            m_ItemMask[index].color = new Color(1, 1, 1, 0.3019608f);
            TDLuckyWheel config = TDLuckyWheelTable.GetData(m_Model.RewardId);
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel, null,
                                                 new ConfirmPanelData("", config.effectResName, TDLanguageTable.Get("lucky_feedback_title"), string.Format(TDLanguageTable.Get("lucky_feedback_" + config.itemContent), StringHelper.MinifyFormat(config.GetRewardValue)), ""));

            // The feedback panel shows GetRewardValue before GetReward applies it; RefreshUI then
            // recomputes button states against the new balance.
            config.GetReward();
            RefreshUI();
        }

        public void RefreshUI()
        {
            m_View.AdWheelBtnText.text = TDLanguageTable.Get("lucky_free_text") + m_AdCount.ToString() + "/" + 5;
            if (m_IsRotating)
            {
                m_View.DiamondBtn.interactable = false;
                m_View.AdWheelBtn.interactable = false;
            }
            else
            {             
                // The diamond button needs a balance of at least CostDiamondCount; the ad button
                // needs at least one ad spin left.
                m_View.DiamondBtn.interactable = m_Data.GetDiamondNum() >= m_Model.CostDiamondCount;                
                m_View.AdWheelBtn.interactable = m_AdCount > 0;
            }
            for (int i = 0; i < m_Nodes.Count; i++)
            {
                m_Nodes[i].RefreshValue();               
            }
        }


        /// <summary>
        /// Release, Reset and Update are empty, so the controller does no per-frame work.
        /// </summary>
        public void Release()
        {
        }

        public void Reset()
        {
        }

        public void Update()
        {
        }
    }
}
