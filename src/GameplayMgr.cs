using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The scene's one object: starts the data, the world and the main panel, and drives the world
    /// every frame.
    /// </summary>
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        public Transform EntityRoot;

        void Awake()
        {
            EntityRoot = new GameObject("EntityRoot").transform;
            EntityRoot.parent = transform;
        }

        void Start()
        {
            TSingleton<GameDataMgr>.S.Init();
            TSingleton<AchievementMgr>.S.Init();
            TSingleton<AchievementToastMgr>.S.Init();
            TMonoSingleton<CoinSpawnMgr>.S.Init();
            TSingleton<WorldController>.S.Init();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MainGamePanel);
        }

        void Update()
        {
            TSingleton<WorldController>.S.Update();
        }

        void FixedUpdate()
        {
            TSingleton<WorldController>.S.FixedUpdate();
        }

        void OnApplicationQuit()
        {
            TSingleton<GameDataMgr>.S.Save();
        }
    }
}
