/*
 * Tracks the game's achievements. Init loads every configured item, sorts each into a list by
 * type, and seeds its current value from the saved statistics, shop and player data. Gameplay code
 * then calls the public On* methods. Each one first makes any statistics update it owns, then
 * passes the fresh total to a checker. The checker marks reached items done and sends
 * OnAchievementDone with the item, which AchievementToastMgr queues for display. Init must run
 * before any On* call, because the type lists and data references are empty or null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class AchievementMgr : TSingleton<AchievementMgr>
    {
        /// <summary>
        /// One achievement row. finishValue is kept as a string and parsed wherever it is compared,
        /// so it must hold a number. targetId is parsed as an int for cut-food, food and knife
        /// items, and as a SkillType name for PropertyLevel items.
        /// </summary>
        public class AchievementData
        {
            public int id;
            public AchievementType type;
            public string targetId;
            public string finishValue;
            /// <summary>
            /// The running total compared against finishValue. For single food or knife unlock
            /// items it is 1 or 0.
            /// </summary>
            public double curValue;
            private float curProgressPercent;
            public float CurProgressPercent
            {
                // Recomputed on every read as curValue divided by finishValue, capped at 1, so a
                // value given to the setter lasts only until the next read. Example: curValue 30
                // with finishValue "50" gives 0.6, while curValue 80 gives 1.6, capped to 1.
                get
                {
                    double finishValueDouble = double.Parse(finishValue);
                    curProgressPercent = (float)(curValue / finishValueDouble);
                    curProgressPercent = Mathf.Min(curProgressPercent, 1f);
                    return curProgressPercent;
                }
                set
                {
                    curProgressPercent = value;
                }
            }
            public string description;
            public string globalFinish;
            /// <summary>
            /// Every checker skips items already done, so OnAchievementDone is sent at most once
            /// per item after each Init.
            /// </summary>
            public bool isDone;

        }

        private StaticsData m_StaticsData;
        private PlayerInfoData m_PlayerInfoData;
        private ShopData m_ShopData;

        /// <summary>
        /// Every item from the config table. The type lists below hold these same objects, so a
        /// change made through a type list shows here too.
        /// </summary>
        private List<AchievementData> m_AllAchievementList = new List<AchievementData>();
        private List<AchievementData> m_CutAllFoodAchievementList = new List<AchievementData>();
        private List<AchievementData> m_CutFoodAchievementList = new List<AchievementData>();
        private List<AchievementData> m_UnlockAllFoodAchievementList = new List<AchievementData>();
        private List<AchievementData> m_UnlockFoodAchievementList = new List<AchievementData>();
        private List<AchievementData> m_UnlockAllKnifeAchievementList = new List<AchievementData>();
        private List<AchievementData> m_UnlockKnifeAchievementList = new List<AchievementData>();
        private List<AchievementData> m_GetCoinAchievementList = new List<AchievementData>();
        private List<AchievementData> m_UnlockAllTableAchievementList = new List<AchievementData>();
        private List<AchievementData> m_UseSpeedBoostAchievementList = new List<AchievementData>();
        private List<AchievementData> m_UseGoldBoostAchievementList = new List<AchievementData>();
        private List<AchievementData> m_UseCriticBoostAchievementList = new List<AchievementData>();
        private List<AchievementData> m_ResetTimeAchievementList = new List<AchievementData>();
        private List<AchievementData> m_PropertyAchievementList = new List<AchievementData>();
        private List<AchievementData> m_CriticTimeAchievementList = new List<AchievementData>();
        private List<AchievementData> m_ClickTimeAchievementList = new List<AchievementData>();

        /// <summary>
        /// The cut-food item found for the last food cut, kept so that repeated cuts of one food
        /// skip the search.
        /// </summary>
        private AchievementData m_CurCutFoodAchievementData;

        /// <summary>
        /// Must run once before any event call. The per-type lists are not cleared here, so a
        /// second call would add every item to its type list again.
        /// </summary>
        public void Init()
        {
            m_StaticsData = TSingleton<GameDataMgr>.S.GetStaticsData();
            m_PlayerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            m_ShopData = TSingleton<GameDataMgr>.S.GetShopData();
            m_AllAchievementList = TDAchievementConfigTable.GetAllAchievementList();

            // Each branch copies the current saved total into curValue, so progress made in
            // earlier runs counts at once. A type with no branch here joins no type list, so no
            // checker ever sees it.
            foreach (var item in m_AllAchievementList)
            {
                if (item.type == AchievementType.CutAllFood)
                {
                    item.curValue = m_StaticsData.allFoodCutCount;
                    m_CutAllFoodAchievementList.Add(item);
                }
                else if (item.type == AchievementType.CutFood)
                {
                    // int.Parse throws if targetId is not an integer, which stops Init before the
                    // remaining items are processed.
                    item.curValue = GetFoodCutCount(int.Parse(item.targetId));
                    m_CutFoodAchievementList.Add(item);
                }
                else if (item.type == AchievementType.UnlockAllFood)
                {
                    item.curValue = m_ShopData.GetUnlockedFoodCount();
                    m_UnlockAllFoodAchievementList.Add(item);
                }
                else if (item.type == AchievementType.UnlockFood)
                {
                    // Read from the shop, so a food bought in an earlier run stays finished.
                    item.curValue = m_ShopData.IsFoodBought(int.Parse(item.targetId)) ? 1 : 0;
                    m_UnlockFoodAchievementList.Add(item);
                }
                else if (item.type == AchievementType.UnlockAllKnife)
                {
                    item.curValue = m_ShopData.GetUnlockedKnifeCount();
                    m_UnlockAllKnifeAchievementList.Add(item);
                }
                else if (item.type == AchievementType.UnlockKnife)
                {
                    int knifeId = int.Parse(item.targetId);
                    bool isUnlocked = m_ShopData.IsKnifeBought(knifeId);
                    item.curValue = isUnlocked ? 1 : 0;
                    m_UnlockKnifeAchievementList.Add(item);
                }
                else if (item.type == AchievementType.GetCoin)
                {
                    item.curValue = m_PlayerInfoData.totalGetCoinNum;
                    m_GetCoinAchievementList.Add(item);
                }
                else if (item.type == AchievementType.UnlockAllTable)
                {
                    item.curValue = m_ShopData.GetUnlockedTableCount();
                    m_UnlockAllTableAchievementList.Add(item);
                }
                else if (item.type == AchievementType.UseCriticBoost)
                {
                    item.curValue = m_StaticsData.useCriticBoostTime;
                    m_UseCriticBoostAchievementList.Add(item);
                }
                else if (item.type == AchievementType.UseGoldBoost)
                {
                    item.curValue = m_StaticsData.useGoldBoostTime;
                    m_UseGoldBoostAchievementList.Add(item);
                }
                else if (item.type == AchievementType.UseSpeedBoost)
                {
                    item.curValue = m_StaticsData.useSpeedBoostTime;
                    m_UseSpeedBoostAchievementList.Add(item);
                }
                else if (item.type == AchievementType.ClickTime)
                {
                    item.curValue = m_StaticsData.clickTime;
                    m_ClickTimeAchievementList.Add(item);
                }
                else if (item.type == AchievementType.CriticTime)
                {
                    item.curValue = m_StaticsData.criticTime;
                    m_CriticTimeAchievementList.Add(item);
                }
                else if (item.type == AchievementType.PropertyLevel)
                {
                    // Enum.Parse throws if targetId is not a SkillType member. The same string is
                    // what GetUpgradeSkillAchievementData later compares with
                    // skillType.ToString().
                    SkillType skillType = (SkillType)System.Enum.Parse(typeof(SkillType), item.targetId);
                    item.curValue = m_PlayerInfoData.GetSkillLevel(skillType);
                    m_PropertyAchievementList.Add(item);
                }
                else if (item.type == AchievementType.ResetTime)
                {
                    item.curValue = m_PlayerInfoData.prestigeLevel;
                    m_ResetTimeAchievementList.Add(item);
                }

                // Runs for every item, including types with no branch. double.Parse throws if
                // finishValue is not a number.
                double finishValueDouble;
                finishValueDouble = double.Parse(item.finishValue);
                item.CurProgressPercent = (float)(item.curValue / finishValueDouble);
                item.CurProgressPercent = Mathf.Min(item.CurProgressPercent, 1f);

                // A PropertyLevel item already marked done stays done even when the current skill
                // level is below its target. Every other type is judged from its curValue at this
                // moment alone.
                if (item.type == AchievementType.PropertyLevel)
                {
                    item.isDone = item.isDone || item.curValue >= finishValueDouble;
                }
                else
                {
                    item.isDone = item.curValue >= finishValueDouble;
                }
            }
        }

        public int GetAchievementCount()
        {
            return m_AllAchievementList.Count;
        }

        /// <summary>
        /// Linear search by id; returns null when no item has that id.
        /// </summary>
        public AchievementData GetAchievementData(int achievementId)
        {
            foreach (var data in m_AllAchievementList)
            {
                if (data.id == achievementId)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the done flags across all items, so it includes items completed at load as well
        /// as during play.
        /// </summary>
        public int GetFinishAchievementCount()
        {
            int finishCount = 0;
            for (int i = 0; i < m_AllAchievementList.Count; i++)
            {
                if (m_AllAchievementList[i].isDone)
                {
                    finishCount++;
                }
            }
            return finishCount;
        }

        /// <summary>
        /// Shared checker for types whose progress is a single running total. Each item not yet
        /// done gets the given total as its curValue. When that reaches finishValue, the item is
        /// marked done, announced with OnAchievementDone, and then passed to doneCallback. Items
        /// already done keep their old curValue. Example: with targets 100 and 500, a total of 120
        /// finishes only the first, and a later total of 500 finishes the second.
        /// </summary>
        private void CheckAchievement(List<AchievementData> dataList, double curValue, System.Action<AchievementData> doneCallback = null)
        {
            foreach (var item in dataList)
            {
                if (!item.isDone)
                {
                    item.curValue = curValue;
                    double finishValueDouble = double.Parse(item.finishValue);
                    if (item.curValue >= finishValueDouble)
                    {
                        item.CurProgressPercent = 1f;
                        item.isDone = true;
                        TSingleton<EventSystem>.S.Send(EventID.OnAchievementDone, item);
                        if (doneCallback != null)
                        {
                            doneCallback(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The food cut is the shop's currently selected food. The statistics record the cut before
        /// either check runs, because both checks read the cut counts from the statistics.
        /// </summary>
        public void OnFoodCutted()
        {
            int curCuttedFoodId = TSingleton<GameDataMgr>.S.GetShopData().curSelectedFoodId;
            TSingleton<GameDataMgr>.S.GetStaticsData().OnFoodCutted(curCuttedFoodId);
            CheckCutAllFoodAchievement();
            CheckCutFoodAchievement(curCuttedFoodId);
        }

        private void CheckCutAllFoodAchievement()
        {
            CheckAchievement(m_CutAllFoodAchievementList, m_StaticsData.allFoodCutCount);
        }

        /// <summary>
        /// Searches only when the cached item is missing or belongs to another food. Unlike
        /// CheckAchievement, it updates curValue even after the item is done.
        /// </summary>
        private void CheckCutFoodAchievement(int foodId)
        {
            if (m_CurCutFoodAchievementData == null)
            {
                m_CurCutFoodAchievementData = GetCutFoodAchievementData(foodId);
            }

            if (m_CurCutFoodAchievementData == null)
            {
                return;
            }

            // Example: after food 3 is cut, cutting food 5 swaps the cache to food 5's item, and
            // cutting food 3 again swaps it back. A food with no item leaves the cache null, so
            // the next call searches again.
            if (int.Parse(m_CurCutFoodAchievementData.targetId) != foodId)
            {
                m_CurCutFoodAchievementData = GetCutFoodAchievementData(foodId);
                if (m_CurCutFoodAchievementData == null)
                {
                    return;
                }
            }

            m_CurCutFoodAchievementData.curValue = GetFoodCutCount(foodId);
            float finishValueFloat = float.Parse(m_CurCutFoodAchievementData.finishValue);
            if (!m_CurCutFoodAchievementData.isDone && m_CurCutFoodAchievementData.curValue >= finishValueFloat)
            {
                m_CurCutFoodAchievementData.CurProgressPercent = 1f;
                m_CurCutFoodAchievementData.isDone = true;
                TSingleton<EventSystem>.S.Send(EventID.OnAchievementDone, m_CurCutFoodAchievementData);
            }
            Log.i("CheckCutFoodAchievement : " + m_CurCutFoodAchievementData.curValue + " finish value is: " + m_CurCutFoodAchievementData.finishValue);
        }

        /// <summary>
        /// Returns the first cut-food item for this food, so a second item with the same targetId
        /// is never checked here.
        /// </summary>
        private AchievementData GetCutFoodAchievementData(int foodId)
        {
            foreach (var item in m_CutFoodAchievementList)
            {
                if (int.Parse(item.targetId) == foodId)
                {
                    return item;
                }
            }
            return null;
        }

        private int GetFoodCutCount(int foodId)
        {
            return m_StaticsData.GetFoodCutData(foodId).cutCount;
        }

        /// <summary>
        /// Checks the all-food count first, then the item for this particular food.
        /// </summary>
        public void OnFoodUnlocked(int unlockedFoodId)
        {
            CheckUnlockAllFoodAchievement();
            CheckUnlockFoodAchievement(unlockedFoodId);
        }

        private void CheckUnlockAllFoodAchievement()
        {
            CheckAchievement(m_UnlockAllFoodAchievementList, m_ShopData.GetUnlockedFoodCount());
        }

        /// <summary>
        /// Unlocking the food completes its achievement at once, whatever finishValue is. curValue
        /// is not updated here; the next start reads it from the shop.
        /// </summary>
        private void CheckUnlockFoodAchievement(int foodId)
        {
            AchievementData data = GetUnlockFoodAchievementData(foodId);
            if (data != null)
            {
                if (!data.isDone)
                {
                    data.CurProgressPercent = 1f;
                    data.isDone = true;
                    TSingleton<EventSystem>.S.Send(EventID.OnAchievementDone, data);
                }
                Log.i("CheckUnlockFoodAchievement : " + data.curValue + " finish value is: " + data.finishValue);
            }
        }

        private AchievementData GetUnlockFoodAchievementData(int foodId)
        {
            foreach (var item in m_UnlockFoodAchievementList)
            {
                if (int.Parse(item.targetId) == foodId)
                {
                    return item;
                }
            }
            return null;
        }

        public void OnKnifeUnlocked(int unlockedKnifeId)
        {
            CheckUnlockAllKnifeAchievement();
            CheckUnlockKnifeAchievement(unlockedKnifeId);
        }

        private void CheckUnlockAllKnifeAchievement()
        {
            CheckAchievement(m_UnlockAllKnifeAchievementList, m_ShopData.GetUnlockedKnifeCount());
        }

        /// <summary>
        /// Like the food version, finding the knife's item completes it at once without updating
        /// curValue. A knife with no UnlockKnife item is skipped, and nothing is logged.
        /// </summary>
        private void CheckUnlockKnifeAchievement(int knifeId)
        {
            AchievementData data = GetUnlockKnifeAchievementData(knifeId);
            if (data != null)
            {
                if (!data.isDone)
                {
                    data.CurProgressPercent = 1f;
                    data.isDone = true;
                    TSingleton<EventSystem>.S.Send(EventID.OnAchievementDone, data);
                }
                Log.i("CheckUnlockKnifeAchievement : " + data.curValue + " finish value is: " + data.finishValue);
            }
        }

        private AchievementData GetUnlockKnifeAchievementData(int knifeId)
        {
            foreach (var item in m_UnlockKnifeAchievementList)
            {
                if (int.Parse(item.targetId) == knifeId)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Tables have only a count-based type, so there is no per-table check.
        /// </summary>
        public void OnTableUnlocked()
        {
            CheckUnlockAllTableAchievement();
        }

        private void CheckUnlockAllTableAchievement()
        {
            CheckAchievement(m_UnlockAllTableAchievementList, m_ShopData.GetUnlockedTableCount());
        }

        /// <summary>
        /// Unlike the boost and click events, this changes no total. It reads totalGetCoinNum as it
        /// stands, so the coin total must be raised before this call for the coins to count.
        /// </summary>
        public void OnGetCoin()
        {
            CheckGetCoinAchievement();
        }

        private void CheckGetCoinAchievement()
        {
            CheckAchievement(m_GetCoinAchievementList, m_PlayerInfoData.totalGetCoinNum);
        }

        /// <summary>
        /// Counts the use in the statistics first, then checks against the new count. The gold,
        /// critical, click and critical-hit events below follow the same order.
        /// </summary>
        public void OnUseSpeedBoost()
        {
            m_StaticsData.OnUseSpeedBoost();
            CheckUseSpeedBoostAchievement();
        }

        private void CheckUseSpeedBoostAchievement()
        {
            CheckAchievement(m_UseSpeedBoostAchievementList, m_StaticsData.useSpeedBoostTime);
        }

        public void OnUseGoldBoost()
        {
            m_StaticsData.OnUseGoldBoost();
            CheckUseGoldBoostAchievement();
        }

        private void CheckUseGoldBoostAchievement()
        {
            CheckAchievement(m_UseGoldBoostAchievementList, m_StaticsData.useGoldBoostTime);
        }

        public void OnUseCriticBoost()
        {
            m_StaticsData.OnUseCriticBoost();
            CheckUseCriticBoostAchievement();
        }

        private void CheckUseCriticBoostAchievement()
        {
            CheckAchievement(m_UseCriticBoostAchievementList, m_StaticsData.useCriticBoostTime);
        }

        /// <summary>
        /// Like OnGetCoin, reads prestigeLevel without changing it, so the level must be raised
        /// before the call.
        /// </summary>
        public void OnUpgradePrestige()
        {
            CheckUpgradePrestigeAchievement();
        }

        private void CheckUpgradePrestigeAchievement()
        {
            CheckAchievement(m_ResetTimeAchievementList, m_PlayerInfoData.prestigeLevel);
        }

        public void OnClick()
        {
            m_StaticsData.OnClick();
            CheckClickAchievement();
        }

        private void CheckClickAchievement()
        {
            CheckAchievement(m_ClickTimeAchievementList, m_StaticsData.clickTime);
        }

        public void OnCritic()
        {
            m_StaticsData.OnCritic();
            CheckCriticAchievement();
        }

        private void CheckCriticAchievement()
        {
            CheckAchievement(m_CriticTimeAchievementList, m_StaticsData.criticTime);
        }

        /// <summary>
        /// When the upgrade completes the skill's item, a PlayerPrefs int is set to 1 under the
        /// skill name followed by the item's targetId. Because that item was matched by targetId
        /// equal to the skill name, the name appears twice in the key.
        /// </summary>
        public void OnUpgradeSkill(SkillType skillType)
        {
            CheckSkillAchievement(skillType, _data =>
            {
                PlayerPrefs.SetInt(skillType.ToString() + _data.targetId, 1);
                Log.i(skillType.ToString() + _data.targetId + " is done");
            });
        }

        /// <summary>
        /// Only the first PropertyLevel item whose targetId equals the skill name is checked, even
        /// if one skill has several. The callback runs before OnAchievementDone is sent, the
        /// reverse of CheckAchievement's order. It is invoked without a null check, so callers must
        /// pass one.
        /// </summary>
        private void CheckSkillAchievement(SkillType skillType, System.Action<AchievementData> callback)
        {
            AchievementData data = GetUpgradeSkillAchievementData(skillType);
            if (data != null)
            {
                data.curValue = m_PlayerInfoData.GetSkillLevel(skillType);
                Log.i("Skill type is: " + skillType.ToString() + " level is: " + data.curValue);
                double finishValueDouble = double.Parse(data.finishValue);
                if (!data.isDone && data.curValue >= finishValueDouble)
                {
                    data.CurProgressPercent = 1f;
                    data.isDone = true;
                    callback(data);
                    TSingleton<EventSystem>.S.Send(EventID.OnAchievementDone, data);
                }
                Log.i("CheckUnlockFoodAchievement : " + data.curValue + " finish value is: " + data.finishValue);
            }
        }

        private AchievementData GetUpgradeSkillAchievementData(SkillType skillType)
        {
            foreach (var item in m_PropertyAchievementList)
            {
                if (item.targetId == skillType.ToString())
                {
                    return item;
                }
            }
            return null;
        }
    }
}
