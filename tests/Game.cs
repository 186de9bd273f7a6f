// The tests' fresh start: the host's scene with GameplayMgr, as player/Program.cs makes it, on the stand-ins' clean state.
using System;
using UnityEngine;
using SydaTia.Game;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	// A new scene, singletons, events, PlayerPrefs and time, with an empty GAME_DATA_PATH; then the first frame.
	public static void Start()
	{
		Player.Reset();
		Launch();
	}

	// Quits (or is killed, with quit false) and starts again on the same save, as between two runs.
	public static void Restart(bool quit = true)
	{
		var dir = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		if (quit) Player.Execute("quit");
		Player.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
		Launch();
	}

	static void Launch()
	{
		new GameObject("GameplayMgr").AddComponent<GameplayMgr>();
		Player.Frame();
	}

	public static void Do(params string[] commands)
	{
		foreach (var c in commands) Player.Execute(c);
	}

	public static GameObject Find(string path) => GameObject.Find(path);

	public static string Text(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;

	public static PlayerInfoData PlayerData => Qarth.TSingleton<GameDataMgr>.S.GetPlayerInfoData();
}
