/*
 * Runs the cutting scene as a singleton. Init loads the board, the knife and two foods from the
 * shop selections: one to cut at m_CurCutObjPos and one waiting at m_NextCutObjPos. It then
 * listens for events and touches. Update and FixedUpdate forward to the KnifeController and count
 * down the auto-cut timer, which each touch refills. On OnCutNextObj, the cut food and its pieces
 * slide away while the waiting food slides in. When the slide ends, the old pieces are destroyed
 * and a new waiting food is loaded.
 */
namespace SydaTia.Game
{
    using System;
    using UnityEngine;
    using Qarth;
    using DG.Tweening;
    using System.Collections.Generic;
    using HedgehogTeam.EasyTouch;
    using ShatterToolkit;

    public class WorldController : TSingleton<WorldController>, IEntityController, IInputObserver
    {
        private KnifeController m_KnifeController;

        public KnifeController KnifeController
        {
            get
            {
                return m_KnifeController;
            }
            set
            {
                m_KnifeController = value;
            }
        }
        private GameObject m_CurCutObj;
        private GameObject m_NextCutObj;
        private GameObject m_CurBoardObj;
        private List<GameObject> m_CurSpawnedObjectList = new List<GameObject>();
        /// <summary>
        /// The waiting spot is 6 units left of the cutting spot. ClearAllSpawnedObj slides objects
        /// those 6 units over m_CutObjMoveTime seconds.
        /// </summary>
        private Vector3 m_CurCutObjPos = new Vector3(0, 0.17f, 0);
        private Vector3 m_NextCutObjPos = new Vector3(-6f, 0.17f, 0);
        private ResLoader m_ResLoader;
        private float m_CutObjMoveTime = 1.5f;

        /// <summary>
        /// Seconds of auto cutting left. On_TouchStart refills it and Update counts it down.
        /// </summary>
        private float m_AutoCutTime = 0;
        private Vector3 m_KnifeInitPos;
        
        /// <summary>
        /// The touch observer is added last, so objects and m_KnifeController exist before
        /// On_TouchStart can run. Release undoes only the event and touch registration, not the
        /// loaded objects.
        /// </summary>
        public void Init()
        {
            RegisterEvents();
            LoadObjWhenInit();
            TSingleton<InputMgr>.S.AddTouchObserver(this);
        }
        public void Release()
        {
            UnregisterEvents();
            TSingleton<InputMgr>.S.RemoveTouchObserver(this);
        }
        public void Reset()
        {
            
        }

        /// <summary>
        /// The countdown stops once the value is no longer positive, so the last frame can leave it
        /// slightly below zero.
        /// </summary>
        public void Update()
        {
            if (m_KnifeController != null)
            {
                m_KnifeController.Update();
            }
            if (m_AutoCutTime > 0)
            {
                m_AutoCutTime -= Time.deltaTime;
            }
        }
        
        public void FixedUpdate()
        {
            if (m_KnifeController != null)
            {
                m_KnifeController.FixedUpdate();
            }
        }

        void RegisterEvents()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnCutNextObj, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnNewItemSelected, HandleEvent);
        }

        void UnregisterEvents()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCutNextObj, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnNewItemSelected, HandleEvent);
        }

        /// <summary>
        /// For OnNewItemSelected, param[0] must be a ShopItemType. Only food selections act here,
        /// replacing the waiting food with one built from the new selection.
        /// </summary>
        void HandleEvent(int id, params object[] param)
        {
            EventID eventId = (EventID)id;
            switch (eventId)
            {
                case EventID.OnCutNextObj:
                    ClearAllSpawnedObj();
                    break;
                case EventID.OnNewItemSelected:
                    ShopItemType itemType = (ShopItemType)param[0];
                    switch (itemType)
                    {
                        case ShopItemType.Food:
                            // During the slide the waiting food is the current one; the food
                            // loaded when the slide ends is already the new selection.
                            if (m_NextCutObj != m_CurCutObj)
                            {
                                GameObject.Destroy(m_NextCutObj);
                                LoadNextCutObj();
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        //加载游戏初始化时需要的GameObject
        void LoadObjWhenInit()
        {
            m_ResLoader = ResLoader.Allocate("WorldLoader");

            //加载砧板
            LoadBoard();

            //加载菜刀
            LoadKnife();

            LoadCurCutObj();
            LoadNextCutObj();
        }

        //加载菜刀
        void LoadKnife()
        {
            // The controller must exist before ChangeKnifeModel applies the selected skin. The
            // start position is kept for GetKnifeDeltaPosZ.
            GameObject knife = GameObject.Instantiate(m_ResLoader.LoadSync("Knife")) as GameObject;
            knife.transform.parent = GameplayMgr.S.EntityRoot;
            KnifeView view = knife.GetComponent<KnifeView>();
            if (view != null)
            {
                m_KnifeController = new KnifeController(view);
                m_KnifeController.Init();
            }
            m_KnifeInitPos = view.transform.position;

            ChangeKnifeModel();
        }

        //加载砧板
        public void LoadBoard()
        {
            // Destroys any previous board, so repeated calls keep a single board. The prefab is
            // loaded from Resources under Table/, not through m_ResLoader.
            if (m_CurBoardObj != null)
            {
                GameObject.Destroy(m_CurBoardObj);
            }
            string name = TDShopConfigTable.GetPrefabName(TSingleton<GameDataMgr>.S.GetShopData().curSelectedBoardId);
            UnityEngine.Object obj = Resources.Load("Table/" + name);
            m_CurBoardObj = GameObject.Instantiate(obj) as GameObject;
            m_CurBoardObj.transform.parent = GameplayMgr.S.EntityRoot;
        }

        //改变菜刀皮肤
        public void ChangeKnifeModel()
        {
            // Instantiates the prefab for the selected knife id and passes it to the controller,
            // so LoadKnife must already have created the controller.
            string modelName = GetKnifeModelName();
            GameObject model = GameObject.Instantiate(m_ResLoader.LoadSync(modelName)) as GameObject;

            m_KnifeController.ChangeModel(model);
        }

        //加载被切食物
        void LoadCurCutObj()
        {
            // Places the food at the cutting spot plus the prefab's CutObjConfig.InitPosOffset,
            // and caches its FoodType for GetCutFoodType.
            string name = GetCutObjName();
            UnityEngine.Object ori = m_ResLoader.LoadSync(name);
            m_CurCutObj = GameObject.Instantiate(ori) as GameObject;
            CutObjConfig config = m_CurCutObj.GetComponent<CutObjConfig>();
            m_CurCutObj.transform.parent = GameplayMgr.S.EntityRoot;
            m_CurCutObj.transform.position = m_CurCutObjPos + config.InitPosOffset;
            m_CurCutFoodType = m_CurCutObj.GetComponent<CutObjConfig>().FoodType;
        }

        //加载下一个要切的食物
        void LoadNextCutObj()
        {
            // Parks the food at the waiting spot plus its offset and disables its ShatterTool: the
            // one on the root if present, otherwise every one on its children. ClearAllSpawnedObj
            // re-enables them by the same rule when this food becomes current.
            string name = GetCutObjName();
            UnityEngine.Object ori = m_ResLoader.LoadSync(name);
            m_NextCutObj = GameObject.Instantiate(ori) as GameObject;
            CutObjConfig config = m_NextCutObj.GetComponent<CutObjConfig>();
            m_NextCutObj.transform.parent = GameplayMgr.S.EntityRoot;
            m_NextCutObj.transform.position = m_NextCutObjPos + config.InitPosOffset;
            if (m_NextCutObj.GetComponent<ShatterTool>() != null)
            {
                m_NextCutObj.GetComponent<ShatterTool>().enabled = false;
            }
            else
            {
                ShatterTool[] shatterToolArr = m_NextCutObj.GetComponentsInChildren<ShatterTool>();
                for (int i = 0; i < shatterToolArr.Length; i++)
                {
                    shatterToolArr[i].enabled = false;
                }
            }
        }

        private FoodType m_CurCutFoodType;

        public FoodType GetCutFoodType()
        {
            return m_CurCutFoodType;
        }

        //获取当前被切的物体Prefab名字
        string GetCutObjName()
        {
            return TDShopConfigTable.GetPrefabName(TSingleton<GameDataMgr>.S.GetShopData().curSelectedFoodId);
        }
        //获取当前砧板Prefab名字
        string GetBoardName()
        {
            return TDShopConfigTable.GetPrefabName(TSingleton<GameDataMgr>.S.GetShopData().curSelectedBoardId);
        }
        //获取当前菜刀Prefab名字
        string GetKnifeModelName()
        {
            return TDShopConfigTable.GetPrefabName(TSingleton<GameDataMgr>.S.GetShopData().curSelectedKnifeId);
        }

        public float GetKnifePosZ()
        {
            return m_KnifeController.GetKnifePosZ();
        }

        /// <summary>
        /// Pieces parented here travel with the current root and are destroyed with it at the next
        /// food change.
        /// </summary>
        public void AddSpawnedObj(GameObject go)
        {
            go.transform.parent = CurCutSpawnedObjRoot;
        }

        //清除被切后的碎屑
        private Transform m_LastCutSpawnedObjRoot;
        private Transform m_CutSpawnedObjRoot;
        /// <summary>
        /// Created on first access under GameplayMgr's transform. Setting it to null makes the next
        /// access build a fresh root.
        /// </summary>
        public Transform CurCutSpawnedObjRoot
        {
            get
            {
                if (m_CutSpawnedObjRoot == null)
                {
                    m_CutSpawnedObjRoot = new GameObject("CutSpawnedObjRoot").transform;
                    m_CutSpawnedObjRoot.parent = GameplayMgr.S.transform;
                }
                return m_CutSpawnedObjRoot;
            }
            set
            {
                m_CutSpawnedObjRoot = value;
            }
        }

        /// <summary>
        /// Moves the finished food into the spawned root so it leaves together with its pieces. It
        /// then promotes the waiting food, enables its ShatterTool, and slides both that food and
        /// the old root +6 on X over 1.5 s. A food parked at x -6 therefore ends at x 0 plus its
        /// offset. The root is detached first so new pieces collect in a fresh one. When its slide
        /// completes, the root is destroyed and the next waiting food is loaded.
        /// </summary>
        public void ClearAllSpawnedObj()
        {
            float moveDis = -m_NextCutObjPos.x;
            float moveTime = m_CutObjMoveTime;
            m_CurCutObj.transform.parent = CurCutSpawnedObjRoot;
            m_CurCutObj = m_NextCutObj;
            m_CurCutFoodType = m_CurCutObj.GetComponent<CutObjConfig>().FoodType;
            if (m_CurCutObj.GetComponent<ShatterTool>() != null)
            {
                m_CurCutObj.GetComponent<ShatterTool>().enabled = true;
            }
            else
            {
                ShatterTool[] shatterToolArr = m_CurCutObj.GetComponentsInChildren<ShatterTool>();
                for (int i = 0; i < shatterToolArr.Length; i++)
                {
                    shatterToolArr[i].enabled = true;
                }
            }
            m_CurCutObj.transform.DOMoveX(moveDis, moveTime, false).SetRelative();

            m_LastCutSpawnedObjRoot = CurCutSpawnedObjRoot;
            CurCutSpawnedObjRoot = null;
            if (m_LastCutSpawnedObjRoot != null)
            {
                m_LastCutSpawnedObjRoot.DOMoveX(moveDis, moveTime, false).SetRelative().OnComplete(() =>
                {
                    GameObject.Destroy(m_LastCutSpawnedObjRoot.gameObject);
                    m_LastCutSpawnedObjRoot = null;
                    LoadNextCutObj();
                });
            }
        }
        
    #region IInputObserver

        /// <summary>
        /// Touches over UI are ignored. Any other touch refills the auto-cut timer to the full time
        /// for the current endurance level and starts the knife's boost. The achievement click
        /// counts only if the knife reports cutting after that.
        /// </summary>
        public void On_TouchStart(Gesture gesture)
        {
            if (!gesture.IsOverUIElement() ) 
            {
                {

                    float autoTime = TDKnifeEnduranceTable.GetAutoTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
                    m_AutoCutTime = autoTime;

                    m_KnifeController.StartBoostMove();
                    //在开始切的时候才记录
                    if (m_KnifeController.IsCutting())
                    {
                        TSingleton<AchievementMgr>.S.OnClick();
                    }
                }
            }
        }
        
        public void On_TouchDown(Gesture gesture)
        {
        }
        
        public void On_TouchUp(Gesture gesture)
        {
        }

        public void On_Swipe(Gesture gesture)
        {
        }
        
        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {
        }
        
        public void On_LongTap(Gesture gesture)
        {
        }

    #endregion

        public bool IsInAuto()
        {
            return true;
        }

        public float GetKnifeAutoCutTime()
        {
            return m_AutoCutTime;
        }

        /// <summary>
        /// Remaining time as a fraction of the full time for the current endurance level: 1.5 s
        /// left of 3 s gives 0.5.
        /// </summary>
        public float GetKnifeAutoCutTimePercent()
        {
            float time = TDKnifeEnduranceTable.GetAutoTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
            return m_AutoCutTime / time;
        }

        /// <summary>
        /// How far the knife has moved on Z since it was loaded.
        /// </summary>
        public float GetKnifeDeltaPosZ()
        {
            return m_KnifeController.GetView().transform.position.z - m_KnifeInitPos.z;
        }
    }
}
