/*
 * Records which foods, knives and boards the player owns, which of each is selected, and how many
 * ads have been watched toward each item. In the defaults, food ids start at 1001, knives at 2001
 * and boards at 3001. Purchases and ad counts call SetDataDirty. The unlocked counts compare each
 * owned item's unlock prestige from TDShopConfigTable with the player's current prestige level.
 */
namespace SydaTia.Game
{
    using System;
    using Qarth;
    using System.Collections.Generic;
    using UnityEngine;

    public class ShopData : DataDirtyHandler
    {
        public List<int> boughtFoodIdList = new List<int>();
        public List<int> boughtKnifeIdList = new List<int>();
        public List<int> boughtBoardIdList = new List<int>();
        /// <summary>
        /// The default selections match the first id in each default owned list.
        /// </summary>
        public int curSelectedFoodId = 1001;
        public int curSelectedKnifeId = 2001;
        public int curSelectedBoardId = 3001;
        /// <summary>
        /// Ad-watch counters, one record per item id, maintained by OnWatchAdToBuy.
        /// </summary>
        public List<VideoData> videoDataList = new List<VideoData>();

        [Serializable]
        public class VideoData
        {
            public int itemId;
            public int curAdCount;

            public VideoData() { }
            public VideoData(int itemId)
            {
                this.itemId = itemId;
                curAdCount = 0;
            }
        }
        /// <summary>
        /// Appends the starting items without clearing the lists first, so it expects empty lists.
        /// </summary>
        public void SetDefaultValue()
        {
            boughtFoodIdList.Add(1001);
            boughtFoodIdList.Add(1007);
            boughtFoodIdList.Add(1013);
            boughtKnifeIdList.Add(2001);
            boughtKnifeIdList.Add(2007);
            boughtKnifeIdList.Add(2013);
            boughtBoardIdList.Add(3001);
            SetDataDirty();
        }

        public void Init()
        {

        }

        /// <summary>
        /// An id that is already owned is neither added again nor marks the data dirty.
        /// </summary>
        public void OnFoodBought(int id)
        {
            if (boughtFoodIdList.Contains(id) == false)
            {
                boughtFoodIdList.Add(id);
                SetDataDirty();
            }
        }

        public bool IsFoodBought(int id)
        {
            return boughtFoodIdList.Contains(id);
        }

        public void OnFoodSelected(int id)
        {
            curSelectedFoodId = id;
        }

        public bool IsFoodSelected(int id)
        {
            return curSelectedFoodId == id;
        }

        public void OnKnifeBought(int id)
        {
            if (boughtKnifeIdList.Contains(id) == false)
            {
                boughtKnifeIdList.Add(id);
                SetDataDirty();
            }
        }

        public bool IsKnifeBought(int id)
        {
            return boughtKnifeIdList.Contains(id);
        }

        public void OnKnifeSelected(int id)
        {
            curSelectedKnifeId = id;
        }

        public bool IsKnifeSelected(int id)
        {
            return curSelectedKnifeId == id;
        }

        public void OnBoardBought(int id)
        {
            if (boughtBoardIdList.Contains(id) == false)
            {
                boughtBoardIdList.Add(id);
                SetDataDirty();
            }
        }

        public bool IsBoardBought(int id)
        {
            return boughtBoardIdList.Contains(id);
        }

        public void OnBoardSelected(int id)
        {
            curSelectedBoardId = id;
        }

        public bool IsBoardSelected(int id)
        {
            return curSelectedBoardId == id;
        }

        /// <summary>
        /// The first watch creates a record and sets its count directly to 1; later watches
        /// increment it. Three calls for item 1005 leave curAdCount at 3.
        /// </summary>
        public void OnWatchAdToBuy(int itemId)
        {
            VideoData videoData = GetVideoData(itemId);
            if (videoData == null)
            {
                videoData = new VideoData(itemId);
                videoData.curAdCount = 1;
                videoDataList.Add(videoData);
            }
            else
            {
                videoData.curAdCount += 1;
            }
            SetDataDirty();
        }

        /// <summary>
        /// Linear search that returns the first record with this id, or null if the item has never
        /// been watched.
        /// </summary>
        VideoData GetVideoData(int itemId)
        {
            foreach (VideoData data in videoDataList)
            {
                if (data.itemId == itemId)
                {
                    return data;
                }
            }
            return null;
        }
        /// <summary>
        /// An item that was never watched reports 0.
        /// </summary>
        public int GetCurADCount(int itemId)
        {
            VideoData data = GetVideoData(itemId);
            if (data == null)
            {
                return 0;
            }
            return data.curAdCount;
        }

        /// <summary>
        /// Counts owned foods whose unlock prestige is no higher than the player's prestige level.
        /// With prestige 2 and owned foods needing 1, 1 and 3, the result is 2. The knife and table
        /// versions below apply the same rule to their own lists.
        /// </summary>
        public int GetUnlockedFoodCount()
        {
            int count = 0;
            for (int i = 0; i < boughtFoodIdList.Count; i++)
            {
                int prestigeLevel = TDShopConfigTable.GetUnlockPrestige(boughtFoodIdList[i]);
                if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel >= prestigeLevel)
                {
                    count++;
                }
            }
            return count;
        }

        public int GetUnlockedKnifeCount()
        {
            int count = 0;
            for (int i = 0; i < boughtKnifeIdList.Count; i++)
            {
                int prestigeLevel = TDShopConfigTable.GetUnlockPrestige(boughtKnifeIdList[i]);
                if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel >= prestigeLevel)
                {
                    count++;
                }
            }
            return count;
        }

        public int GetUnlockedTableCount()
        {
            int count = 0;
            for (int i = 0; i < boughtBoardIdList.Count; i++)
            {
                int prestigeLevel = TDShopConfigTable.GetUnlockPrestige(boughtBoardIdList[i]);
                if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel >= prestigeLevel)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
