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
		[Serializable]
		public class SaveData
		{
			public PlayerInfoData playerInfoData;
			public ShopData shopData;
			public StaticsData staticsData;
		}

		private SaveData m_Data;

		private string m_Path;

		public void Init()
		{
			m_Path = Path.Combine(Application.persistentDataPath, "gamedata.json");
			if (File.Exists(m_Path))
			{
				m_Data = JsonUtility.FromJson<SaveData>(File.ReadAllText(m_Path));
			}
			else
			{
				m_Data = new SaveData { playerInfoData = new PlayerInfoData(), shopData = new ShopData(), staticsData = new StaticsData() };
				m_Data.playerInfoData.SetDefaultValue();
				m_Data.shopData.SetDefaultValue();
				m_Data.staticsData.SetDefaultValue();
			}
			m_Data.playerInfoData.Init();
			m_Data.shopData.Init();
			m_Data.staticsData.Init();
			TSingleton<TimeUpdateMgr>.S.AddObserver(new RepeatTimeObserver(3, Save));
		}

		public PlayerInfoData GetPlayerInfoData()
		{
			return m_Data.playerInfoData;
		}

		public ShopData GetShopData()
		{
			return m_Data.shopData;
		}

		public StaticsData GetStaticsData()
		{
			return m_Data.staticsData;
		}

		public void Save()
		{
			if (m_Data == null || !(m_Data.playerInfoData.IsDataDirty() || m_Data.shopData.IsDataDirty() || m_Data.staticsData.IsDataDirty()))
			{
				return;
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(m_Path, JsonUtility.ToJson(m_Data));
			m_Data.playerInfoData.ResetDataDirty();
			m_Data.shopData.ResetDataDirty();
			m_Data.staticsData.ResetDataDirty();
		}
	}
}
