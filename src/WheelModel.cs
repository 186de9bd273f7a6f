/*
 * Holds the wheel's data: a fixed reward count of 6, a diamond cost of 20 and a max count of 3,
 * plus a settable reward id and a settable ad-left count.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class WheelModel
    {
        private int m_LuckyWheelMaxCount = 3;
        private int m_AdPlayWheelLeftCount;
        /// <summary>
        /// Sets how many slices are built and their angle, 360/6 = 60 degrees each.
        /// </summary>
        private int m_RewardCount = 6;
        private int m_RewardId;
        /// <summary>
        /// The controller reads this to deduct the cost, to fill the cost label and to enable the
        /// diamond button.
        /// </summary>
        private int m_CostDiamondCount = 20;

        public int AdPlayWheelLeftCount
        {
            get { return m_AdPlayWheelLeftCount; }
            set { m_AdPlayWheelLeftCount = value; }
        }
        public int LuckyWheelMaxCount
        {
            get { return m_LuckyWheelMaxCount; }
        }

        public int RewardCount
        {
            get { return m_RewardCount; }
        }

        public int CostDiamondCount
        {
            get { return m_CostDiamondCount; }
        }
        public int RewardId
        {
            get { return m_RewardId; }
            set { m_RewardId = value; }
        }
    }
}
