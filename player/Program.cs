// The host's part: Unity's player and its scene. It creates the scene's one object and runs the
// engine stand-in's frame loop on the commands read from standard input.
using System;
using UnityEngine;
using SydaTia.Game;

public static class Program
{
    public static void Main()
    {
        new GameObject("GameplayMgr").AddComponent<GameplayMgr>();
        Player.Run(Console.In);
    }
}
