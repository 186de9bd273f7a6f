/*
 * Stores the player's lasting progress (coins, diamonds, level, last play time, upgrade levels and
 * prestige) and calls SetDataDirty after each change. At runtime the coin balance lives in
 * m_CoinNum, but it is kept as text in coinNumStrList at index countryId - 1. Init reads that slot
 * back into m_CoinNum, and AddCoinNum writes it. Coin, diamond and some upgrade changes also send
 * EventSystem events. Upgrade levels are clamped to fixed ranges, and a prestige upgrade resets
 * them to 1.
 */
namespace SydaTia.Game
{
    using System.Collections.Generic;
    using Qarth;
    using UnityEngine;

    public class PlayerInfoData : DataDirtyHandler
    {
        public int countryId;
        public int diamondCount;
        public int level;
        public string lastPlayTime;
        public double totalGetCoinNum;
        private double m_CoinNum;
        public int totalGetDiamond;
        public int clickRewardTime;
        /// <summary>
        /// Must hold at least countryId entries, since Init and AddCoinNum index it with countryId
        /// - 1.
        /// </summary>
        public List<string> coinNumStrList = new List<string>();

        public int offlineTimeLevel = 1;
        public int foodValuelLevel = 1;
        public int criticValueLevel = 1;
        public int knifeCriticLevel = 1;
        public int knifeEnduranceLevel = 1;
        public int knifeSpeedLevel = 1;

        public int prestigeLevel = 1;

        private PlayerInfoTimeObserver m_TimeObserver;

        private float m_LastSendEventTime;

        /// <summary>
        /// Seeds a fresh save with a single "0" coin slot, which covers only countryId 1.
        /// lastPlayTime starts as "0" so SetLastPlayTime can parse it.
        /// </summary>
        public void SetDefaultValue()
        {
            for (int i = 0; i < 1; i++)
            {
                coinNumStrList.Add("0");
            }

            m_CoinNum = 0;
            countryId = 1;
            diamondCount = 0;
            level = 1;
            lastPlayTime = "0";

            SetDataDirty();
        }

        /// <summary>
        /// Call after the data is loaded or defaulted. It parses the current country's coin string
        /// into m_CoinNum and registers a PlayerInfoTimeObserver with TimeUpdateMgr.
        /// </summary>
        public void Init()
        {
            m_CoinNum = double.Parse(coinNumStrList[countryId - 1]);
            m_TimeObserver = new PlayerInfoTimeObserver();
            TSingleton<TimeUpdateMgr>.S.AddObserver(m_TimeObserver);
        }

        public void SetCoinNum(double num)
        {
            m_CoinNum = num;
            TSingleton<EventSystem>.S.Send(EventID.OnAddCoinNum);
            SetDataDirty();
        }

        public double GetCoinNum()
        {
            return m_CoinNum;
        }

        public int GetDiamondNum()
        {
            return diamondCount;
        }

        /// <summary>
        /// A negative delta spends coins. A spend larger than the balance is logged and the balance
        /// floors at 0: balance 50 with delta -80 logs "50/-80/" and leaves 0. Only positive deltas
        /// add to totalGetCoinNum and trigger the coin achievement. The new balance is written to
        /// the country's string slot before the event fires.
        /// </summary>
        public void AddCoinNum(double delta)
        {
            if (m_CoinNum < -delta)
            {
                Log.e(m_CoinNum + "/" + delta + "/");
            }
            if (delta > 0)
            {
                totalGetCoinNum += delta;
                TSingleton<AchievementMgr>.S.OnGetCoin();
            }
            m_CoinNum += delta;
            if (m_CoinNum < 0)
            {
                m_CoinNum = 0;
            }
            coinNumStrList[countryId - 1] = m_CoinNum.ToString();
            m_LastSendEventTime = Time.time;
            TSingleton<EventSystem>.S.Send(EventID.OnAddCoinNum);
            SetDataDirty();
        }

        /// <summary>
        /// The total floors at 0, and only positive deltas are added to totalGetDiamond.
        /// </summary>
        public void AddDiamondNum(int delta)
        {
            diamondCount += delta;
            if (diamondCount < 0)
            {
                diamondCount = 0;
            }
            else if (delta > 0)
            {
                totalGetDiamond += delta;
            }
            TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondNum);
            SetDataDirty();
        }

        /// <summary>
        /// Both strings are parsed as long, so both must be numeric. The stored time only moves
        /// forward: with "100" stored, "90" is ignored and "120" is kept.
        /// </summary>
        public void SetLastPlayTime(string time)
        {
            if (long.Parse(time) > long.Parse(lastPlayTime))
            {
                lastPlayTime = time;
                SetDataDirty();
            }
        }

        /// <summary>
        /// Clamped to 1..2000, so a negative delta never takes the level below 1. The other
        /// Add...Level methods follow the same pattern, each with its own cap.
        /// </summary>
        public void AddOfflineLevel(int deltaLevel)
        {
            offlineTimeLevel = offlineTimeLevel + deltaLevel;
            offlineTimeLevel = Mathf.Clamp(offlineTimeLevel, 1, 2000);
            SetDataDirty();
        }

        public void SetClickRewardTime(int value)
        {
            clickRewardTime = value;
            SetDataDirty();
        }

        public void AddClickRewardTime(int delta)
        {
            clickRewardTime = clickRewardTime + delta;
            if (clickRewardTime < 0)
            {
                clickRewardTime = 0;
            }
            SetDataDirty();
        }

        /// <summary>
        /// Capped at 2500. Like knife speed, this level-up is announced through EventSystem.
        /// </summary>
        public void AddFoodValueLevel(int deltaLevel)
        {
            foodValuelLevel = foodValuelLevel + deltaLevel;
            foodValuelLevel = Mathf.Clamp(foodValuelLevel, 1, 2500);
            TSingleton<EventSystem>.S.Send(EventID.OnFoodValueLevelUp);
            SetDataDirty();
        }

        public void AddCriticValueLevel(int deltaLevel)
        {
            criticValueLevel = criticValueLevel + deltaLevel;
            criticValueLevel = Mathf.Clamp(criticValueLevel, 1, 1500);
            SetDataDirty();
        }

        public void AddKnifeCriticLevel(int deltaLevel)
        {
            knifeCriticLevel = knifeCriticLevel + deltaLevel;
            knifeCriticLevel = Mathf.Clamp(knifeCriticLevel, 1, 1500);
            SetDataDirty();
        }

        public void AddKnifeEnduranceLevel(int deltaLevel)
        {
            knifeEnduranceLevel = knifeEnduranceLevel + deltaLevel;
            knifeEnduranceLevel = Mathf.Clamp(knifeEnduranceLevel, 1, 2000);
            SetDataDirty();
        }

        public void AddKnifeSpeedLevel(int deltaLevel)
        {
            knifeSpeedLevel = knifeSpeedLevel + deltaLevel;
            knifeSpeedLevel = Mathf.Clamp(knifeSpeedLevel, 1, 50);
            TSingleton<EventSystem>.S.Send(EventID.OnKnifeSpeedLevelUp);
            SetDataDirty();
        }

        /// <summary>
        /// Adds deltaLevel to prestige and resets every upgrade level to 1 and clickRewardTime to
        /// 0; coins and diamonds are left as they are. The reset is already done when
        /// OnUpgradePrestigeLevel is sent.
        /// </summary>
        public void OnUpgradePrestigeLevel(int deltaLevel)
        {
            prestigeLevel = prestigeLevel + deltaLevel;

            //重置技能等级
            offlineTimeLevel = 1;
            foodValuelLevel = 1;
            criticValueLevel = 1;
            knifeCriticLevel = 1;
            knifeEnduranceLevel = 1;
            knifeSpeedLevel = 1;
            clickRewardTime = 0;
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnUpgradePrestigeLevel);
        }

        /// <summary>
        /// Maps a SkillType to its stored level. Any type without a case here returns the default
        /// of 1.
        /// </summary>
        public int GetSkillLevel(SkillType skillType)
        {
            int level = 1;
            switch (skillType)
            {
                case SkillType.CriticRate:
                    level = knifeCriticLevel;
                    break;
                case SkillType.CriticValue:
                    level = criticValueLevel;
                    break;
                case SkillType.FoodValue:
                    level = foodValuelLevel;
                    break;
                case SkillType.KnifeSpeed:
                    level = knifeSpeedLevel;
                    break;
                case SkillType.OfflineTime:
                    level = offlineTimeLevel;
                    break;
            }
            return level;
        }
    }
}
