/*
 * Keeps lifetime gameplay counters (cuts per food, total cuts, boost uses, clicks and critical
 * hits) and marks itself dirty after each update. Per-food counts live in foodCutDataList, which
 * is seeded with 24 zeroed records. OnFoodCutted caches the last record it found to avoid
 * searching the list again.
 */
namespace SydaTia.Game
{
    using System;
    using Qarth;
    using System.Collections.Generic;
    using UnityEngine;

    public class StaticsData : DataDirtyHandler
    {
        [Serializable]
        public class FoodCutData
        {
            public int foodId;
            public int cutCount;

            public FoodCutData(){}
            public FoodCutData(int foodId)
            {
                this.foodId = foodId;
                cutCount = 0;
            }
        }

        public List<FoodCutData> foodCutDataList = new List<FoodCutData>();

        private FoodCutData m_FoodCutData;

        public int allFoodCutCount;
        public int useSpeedBoostTime;
        public int useGoldBoostTime;
        public int useCriticBoostTime;
        public int criticTime;
        public int clickTime;

        public void SetDefaultValue()
        {
            InitFoodCutData();
            SetDataDirty();
        }

        /// <summary>
        /// Seeds the per-food list only when the loaded data has none, so existing counts are kept.
        /// </summary>
        public void Init()
        {
            if (foodCutDataList.Count <= 0)
            {
                //全新的静态数据
                //添加食物的静态数据
                InitFoodCutData();
            }
        }

        /// <summary>
        /// Clears the list first so seeding never creates duplicates, then builds records for food
        /// ids 1001 through 1024.
        /// </summary>
        void InitFoodCutData()
        {
            foodCutDataList.Clear();
            for (int i = 0; i < 24; i++)
            {
                FoodCutData foodCutData = new FoodCutData(1001 + i);
                foodCutDataList.Add(foodCutData);
            }
        }

        /// <summary>
        /// Repeated cuts of the same food reuse m_FoodCutData; a different id triggers a new
        /// lookup. An unknown id leaves the cache null, so only allFoodCutCount grows and the next
        /// call searches again.
        /// </summary>
        public void OnFoodCutted(int foodId)
        {
            if (m_FoodCutData == null || m_FoodCutData.foodId != foodId)
            {
                m_FoodCutData = GetFoodCutData(foodId);
            }

            if (m_FoodCutData != null)
                m_FoodCutData.cutCount++;

            allFoodCutCount++;

            SetDataDirty();
        }

        /// <summary>
        /// Returns the first record with this id, or null.
        /// </summary>
        public FoodCutData GetFoodCutData(int foodId)
        {
            foreach (var cutData in foodCutDataList)
            {
                if (cutData.foodId == foodId)
                    return cutData;
            }

            return null;
        }

        public void OnUseSpeedBoost()
        {
            useSpeedBoostTime++;
            SetDataDirty();
        }

        public void OnUseGoldBoost()
        {
            useGoldBoostTime++;
            SetDataDirty();
        }

        public void OnUseCriticBoost()
        {
            useCriticBoostTime++;
            SetDataDirty();
        }

        public void OnClick()
        {
            clickTime++;
            SetDataDirty();
        }

        public void OnCritic()
        {
            criticTime++;
            SetDataDirty();
        }
    }
}
