using System;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Stores the current time (Unix seconds) as the player's last play time every second.
	/// </summary>
	public class PlayerInfoTimeObserver : RepeatTimeObserver
	{
		public PlayerInfoTimeObserver() : base(1, () => TSingleton<GameDataMgr>.S.GetPlayerInfoData()
			.SetLastPlayTime(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()))
		{
		}
	}
}
