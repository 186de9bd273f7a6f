using System;
using System.IO;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// Loads the player, shop and statistics data from one JSON file under persistentDataPath (or makes
	/// new ones) and writes them back when dirty: every 3 s, at pause and at quit (Save).
	/// </summary>
	public class GameDataMgr : TSingleton<GameDataMgr>
	{
		// The three classes are not [Serializable], so each is kept as its own JSON text (as Unity's
		// JsonUtility allows for a top-level object).
		[Serializable]
		public class SaveData
		{
			public string playerInfoData;
			public string shopData;
			public string staticsData;
		}

		private PlayerInfoData m_PlayerInfoData;
		private ShopData m_ShopData;
		private StaticsData m_StaticsData;
		private string m_Path;

		public void Init()
		{
			m_Path = Path.Combine(Application.persistentDataPath, "gamedata.json");
			if (File.Exists(m_Path))
			{
				SaveData save = JsonUtility.FromJson<SaveData>(File.ReadAllText(m_Path));
				m_PlayerInfoData = JsonUtility.FromJson<PlayerInfoData>(save.playerInfoData);
				m_ShopData = JsonUtility.FromJson<ShopData>(save.shopData);
				m_StaticsData = JsonUtility.FromJson<StaticsData>(save.staticsData);
			}
			else
			{
				m_PlayerInfoData = new PlayerInfoData();
				m_ShopData = new ShopData();
				m_StaticsData = new StaticsData();
				m_PlayerInfoData.SetDefaultValue();
				m_ShopData.SetDefaultValue();
				m_StaticsData.SetDefaultValue();
			}
			m_PlayerInfoData.Init();
			m_ShopData.Init();
			m_StaticsData.Init();
			TSingleton<TimeUpdateMgr>.S.AddObserver(new RepeatTimeObserver(3, Save));
		}

		public PlayerInfoData GetPlayerInfoData()
		{
			return m_PlayerInfoData;
		}

		public ShopData GetShopData()
		{
			return m_ShopData;
		}

		public StaticsData GetStaticsData()
		{
			return m_StaticsData;
		}

		public void Save()
		{
			if (m_PlayerInfoData == null || !(m_PlayerInfoData.IsDataDirty() || m_ShopData.IsDataDirty() || m_StaticsData.IsDataDirty()))
			{
				return;
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(m_Path, JsonUtility.ToJson(new SaveData
			{
				playerInfoData = JsonUtility.ToJson(m_PlayerInfoData),
				shopData = JsonUtility.ToJson(m_ShopData),
				staticsData = JsonUtility.ToJson(m_StaticsData),
			}));
			m_PlayerInfoData.ResetDataDirty();
			m_ShopData.ResetDataDirty();
			m_StaticsData.ResetDataDirty();
		}
	}
}
