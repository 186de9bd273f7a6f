/*
 * Runs the main game screen. It shows coin, diamond and prestige counts, handles six coin-priced
 * upgrade buttons, and offers boosts unlocked by watching a rewarded ad. OnUIInit wires the
 * buttons and builds one MainGameButtonController per upgrade. It also subscribes HandleEvent to
 * the shared EventSystem and arms repeating timers that reveal the boost buttons or spawn a flying
 * box when an ad is ready. Events raised elsewhere (coin changes, boost start and end, prestige
 * upgrades, cuts) flow through HandleEvent, which refreshes texts and controllers. Each cut fills
 * a click progress bar; a full bar plays an animation and grants a delayed coin reward.
 */
using System;
using DG.Tweening;
using SydaTia.Game;
using Qarth;
using Spine;
using Spine.Unity;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using Screen = UnityEngine.Screen;
using Vector3 = UnityEngine.Vector3;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Panel that is also registered with InputMgr as a touch observer, so touch callbacks arrive here
/// in addition to the usual panel lifecycle calls.
/// </summary>
public class MainGamePanel : AbstractPanel, IInputObserver
{
	// Settings
	[SerializeField] private ScrollRect m_ScrollView;
	[SerializeField] private RectTransform m_TopObj;
	[SerializeField] private Button m_SettingBtn;
	[SerializeField] private Button m_WheelBtn;
	[SerializeField] private Button m_AchievementBtn;
	[SerializeField] private Button m_ShopBtn;
	[SerializeField] private Button m_UpgradePrestigeBtn;

	/// <summary>
	/// Each ad boost has a pulsing video button, a caption and a separate countdown object. The
	/// button is shown by a timer, and the countdown is shown between the boost's start and end
	/// events.
	/// </summary>
	[SerializeField] private Button m_VideoBoostSpeedBtn;
	[SerializeField] private Text m_VideoBoostSpeedText;

	[SerializeField] private Text m_VideoBoostValueText;
	[SerializeField] private Button m_VideoBoostValueBtn;

	[SerializeField] private Button m_VideoBoostCriticBtn;
	[SerializeField] private Text m_VideoBoostCriticText;

	[SerializeField] private GameObject m_BoostSpeedTimeObj;
	[SerializeField] private GameObject m_BoostValueTimeObj;
	[SerializeField] private GameObject m_BoostCriticTimeObj;
	[SerializeField] private KnifeActiveTip m_KnifeActiveTip;

	// back bg
	[SerializeField] private Image m_ClickProgressBar;
	[SerializeField] private SkeletonGraphic m_SkeletonGraphic;

	[SerializeField] private SkeletonGraphic m_MoneySkeletonGraphic;
	[SerializeField] private GameObject m_AddClickCoinTipObj;

	// Controller
	private Text m_BoostSpeedText;
	private Text m_BoostValueText;
	private Text m_BoostCriticText;

	/// <summary>
	/// Found at runtime as the first Text child of the prestige upgrade button.
	/// </summary>
	private Text m_PrestigeLevelText;
	[SerializeField] private Text m_CoinNumText;
	[SerializeField] private Text m_CoinRatioText;
	[SerializeField] private Text m_DiamondNumText;

	// Main Controllers Buttons
	[SerializeField] private MainGameButtonView m_FoodValueBtn;
	[SerializeField] private MainGameButtonView m_KnifeEnduraceBtn;
	[SerializeField] private MainGameButtonView m_KnifeSpeedBtn;
	[SerializeField] private MainGameButtonView m_OfflineTimeBtn;
	[SerializeField] private MainGameButtonView m_KnifeCriticBtn;
	[SerializeField] private MainGameButtonView m_KnifeCriticValueBtn;

	/// <summary>
	/// One controller per upgrade button, each pairing a view with its data object and click
	/// handler. They are created in OnUIInit before events are registered, because HandleEvent
	/// calls into them.
	/// </summary>
	private MainGameButtonController m_FoodValueController;
	private MainGameButtonController m_KnifeEnduraceController;
	private MainGameButtonController m_KnifeSpeedController;
	private MainGameButtonController m_OfflineTimeController;
	private MainGameButtonController m_KnifeCriticController;
	private MainGameButtonController m_KnifeCriticValueController;
	
	// Model
	private PlayerInfoData m_PlayerInfoData;

	/// <summary>
	/// Each timer observer is created on first arm, then reused with a longer period every time it
	/// is re-armed after firing.
	/// </summary>
	private BoostSpeedTimerObserver m_BoostSpeedTimeObserver;
	private BoostValueTimerObserver m_BoostValueTimeObserver;
	private BoostCriticTimerObserver m_BoostCriticTimeObserver;

	private FlyBoxTimerObserver m_FlyBoxTimerObserver;

	/// <summary>
	/// Host used for every CallWithDelay in this panel; it is the first MonoBehaviour found on this
	/// GameObject.
	/// </summary>
	private MonoBehaviour m_Mono;
	private Canvas m_Canvas;
	
	private Vector3 m_CoinPos = new Vector3(0, 200, 0);

	/// <summary>
	/// Number of cuts counted toward the next click reward; reset to 0 when it reaches
	/// m_MaxClickCount.
	/// </summary>
	private int m_CurClickCount;
	/// <summary>
	/// Starting value only; SetClickMaxCount replaces it at the end of OnUIInit and after each
	/// reward.
	/// </summary>
	private int m_MaxClickCount = 10;

	/// <summary>
	/// Each boost has a time accumulator that throttles countdown text updates, plus a flag
	/// recording whether its text was already cleared, so the clear runs once per boost end and not
	/// every frame.
	/// </summary>
	private float m_RefreshBoostSpeedTextTime;
	private bool m_IsBoostSpeedTextSetEmpty;
	private float m_RefreshBoostValueTextTime;
	private bool m_IsBoostValueTextSetEmpty;
	private float m_RefreshBoostCriticTextTime;
	private bool m_IsBoostCriticTextSetEmpty;
	
	/// <summary>
	/// Looping scale pulse on the prestige button, built lazily the first time
	/// ShowUpgradePrestigeTip runs and then only paused or restarted.
	/// </summary>
	private Sequence m_UpgradePrestigeTipTween;
	/// <summary>
	/// PlayerPrefs key whose stored value of 1 means the review request in ShowRatePanel has
	/// already been made.
	/// </summary>
	private string IS_RATE_PANEL_SHOWED = "is_rate_panel_showed";
	
	/// <summary>
	/// Cached lazily from m_AddClickCoinTipObj on the first click reward.
	/// </summary>
	private TextMeshProUGUI m_ClickRewardCoinNumText;
	
	/// <summary>
	/// Setup order matters. InitUI hides the boost buttons before any timer can show them. m_Mono
	/// must exist before the Set*Timer calls schedule through it. m_PlayerInfoData must be loaded
	/// before SetClickMaxCount reads clickRewardTime.
	/// </summary>
	protected override void OnUIInit ()
	{
		base.OnUIInit ();

		InitUI();
		
		m_Mono = GetComponent<MonoBehaviour>();
		
		// The canvas camera is needed later by On_TouchStart to turn screen positions into world
		// positions.
		m_Canvas = FindObjectOfType<UIRoot>().rootCanvas;

		m_PlayerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
		m_FoodValueController = new MainGameButtonController(m_FoodValueBtn, new MainGameButtonFoodValueData(),
			OnFoodValueBtnClicked);
		m_KnifeEnduraceController = new MainGameButtonController(m_KnifeEnduraceBtn, new MainGameButtonKnifeEnduranceData(),
			OnKnifeEnduraceBtnClicked);
		m_KnifeSpeedController = new MainGameButtonController(m_KnifeSpeedBtn, new MainGameButtonKnifeSpeedData(),
			OnKnifeSpeedBtnClicked);
		m_KnifeCriticController = new MainGameButtonController(m_KnifeCriticBtn, new MainGameButtonKnifeCriticData(),
			OnKnifeCriticBtnClicked);
		m_KnifeCriticValueController = new MainGameButtonController(m_KnifeCriticValueBtn, new MainGameButtonKnifeCriticValueData(),
			OnCriticValueBtnClicked);
		m_OfflineTimeController = new MainGameButtonController(m_OfflineTimeBtn, new MainGameButtonOfflineTimeData(),
			OnOfflineBtnClicked);

		RegisterEvents();

		// Arms the three boost timers and the fly-box timer with their shorter first periods (40,
		// 120, 90 and 30).
		SetBoostSpeedTimer();
		SetBoostValueTimer();
		SetBoostCriticTimer();
		SetFlyBoxTimer();

		TSingleton<BoostSpeedMgr>.S.Init();
		TSingleton<BoostValueMgr>.S.Init();
		TSingleton<BoostCriticMgr>.S.Init();
		// Registers this panel for touch callbacks; On_TouchStart is the only one that does
		// anything.
		TSingleton<InputMgr>.S.AddTouchObserver(this);

		SetClickMaxCount();
	}

	private void AdjustPanelInIphoneX()
	{
	}

	private void InitUI()
	{
		m_SettingBtn.onClick.AddListener(() =>
		{
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SettingPanel);
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
		});

		m_WheelBtn.onClick.AddListener(() =>
		{
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LuckySpinPanel);
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
		});

		m_ShopBtn.onClick.AddListener(() =>
		{
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ShopPanel);
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
		});

		m_AchievementBtn.onClick.AddListener(() =>
		{
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.AchievementPanel);
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
		});

		m_UpgradePrestigeBtn.onClick.AddListener(() =>
		{
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.PrestigePanel);
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
		});

		// Each video button hides itself before the ad starts, so it cannot be pressed twice.
		// PlayBoostSpeedVideo checks ad readiness again; if the ad stopped being ready in between,
		// nothing plays and the button stays hidden until its timer fires again.
		m_VideoBoostSpeedBtn.onClick.AddListener(() =>
		{
			if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
			{
				m_VideoBoostSpeedBtn.gameObject.SetActive(false);
				StartBoostSpeed();
			}
		});

		m_VideoBoostValueBtn.onClick.AddListener(() =>
		{
			if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
			{
				m_VideoBoostValueBtn.gameObject.SetActive(false);
				StartBoostValue();
			}
		});

		m_VideoBoostCriticBtn.onClick.AddListener(() =>
		{
			if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
			{
				m_VideoBoostCriticBtn.gameObject.SetActive(false);
				StartBoostCritic();
			}
		});

		// These lookups depend on the countdown objects and the prestige button each having a Text
		// child.
		m_BoostSpeedText = m_BoostSpeedTimeObj.GetComponentInChildren<Text>();
		m_BoostValueText = m_BoostValueTimeObj.GetComponentInChildren<Text>();
		m_BoostCriticText = m_BoostCriticTimeObj.GetComponentInChildren<Text>();

		m_PrestigeLevelText = m_UpgradePrestigeBtn.GetComponentInChildren<Text>();

		m_VideoBoostSpeedBtn.gameObject.SetActive(false);
		// Endless yoyo pulse between scale 1 and 1.1, each leg lasting 0.3 seconds; it keeps
		// running while the button is hidden, so the button is already pulsing whenever it
		// appears.
		m_VideoBoostSpeedBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
		m_VideoBoostSpeedText.text = TDLanguageTable.Get("maingame_knifeboost");

		m_VideoBoostValueBtn.gameObject.SetActive(false);
		m_VideoBoostValueBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
		m_VideoBoostValueText.text = TDLanguageTable.Get("maingame_valueboost");

		m_VideoBoostCriticBtn.gameObject.SetActive(false);
		m_VideoBoostCriticBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
		m_VideoBoostCriticText.text = TDLanguageTable.Get("maingame_criticboost");

		// Countdown objects stay hidden until the matching Boost*Start event arrives.
		m_BoostSpeedTimeObj.SetActive(false);
		m_BoostValueTimeObj.SetActive(false);
		m_BoostCriticTimeObj.SetActive(false);
		
		m_KnifeActiveTip.Init();

		// The click bar starts empty, and the reward tip and money animation stay hidden until a
		// reward is granted.
		m_ClickProgressBar.fillAmount = 0;
		m_AddClickCoinTipObj.SetActive(false);
		m_MoneySkeletonGraphic.gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs on every open, so the counters and prestige multiplier show current values even if they
	/// changed while the panel was closed.
	/// </summary>
	protected override void OnPanelOpen (params object[] args)
	{
		base.OnPanelOpen (args);
		SetCoinNumText();
		SetDiamondNumText();
		RefreshPrestigeLevel();
		
		RefreshCoinRatioText();
	}

	/// <summary>
	/// A single handler serves every event; HandleEvent tells them apart by the integer key.
	/// </summary>
	private void RegisterEvents()
	{
		TSingleton<EventSystem>.S.Register(EventID.OnAddCoinNum, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnAddDiamondNum, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnShowCoinNum, HandleEvent);

		TSingleton<EventSystem>.S.Register(EventID.OnBoostSpeedStart, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnBoostSpeedEnd, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnBoostValueStart, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnBoostValueEnd, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnBoostCriticStart, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnBoostCriticEnd, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnUpgradePrestigeLevel, HandleEvent);
		
		TSingleton<EventSystem>.S.Register(EventID.OnMainGameBtnPointDown, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnMainGameBtnPointUp, HandleEvent);
		TSingleton<EventSystem>.S.Register(EventID.OnFlyBoxDestroyed, HandleEvent);
		
		TSingleton<EventSystem>.S.Register(EventID.OnCutObj, HandleEvent);
	}

	private void UnregisterEvents()
	{
		TSingleton<EventSystem>.S.UnRegister(EventID.OnAddCoinNum, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnAddDiamondNum, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnShowCoinNum, HandleEvent);

		TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostSpeedStart, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostSpeedEnd, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostValueStart, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostValueEnd, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostCriticStart, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostCriticEnd, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnUpgradePrestigeLevel, HandleEvent);
		
		TSingleton<EventSystem>.S.UnRegister(EventID.OnMainGameBtnPointDown, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnMainGameBtnPointUp, HandleEvent);
		TSingleton<EventSystem>.S.UnRegister(EventID.OnFlyBoxDestroyed, HandleEvent);
		
		TSingleton<EventSystem>.S.UnRegister(EventID.OnCutObj, HandleEvent);
	}

	/// <summary>
	/// Central dispatcher for shared events. The payload in args is only read for OnShowCoinNum.
	/// </summary>
	private void HandleEvent(int key, params object[] args)
	{
		switch (key)
		{
			case (int) EventID.OnAddCoinNum:
			{
				SetCoinNumText();

				// The coin total decides which upgrades are affordable, so every button background
				// and the prestige tip are re-evaluated on each coin change.
				m_FoodValueController.RefreshBtnBg();
				m_KnifeCriticController.RefreshBtnBg();
				m_KnifeCriticValueController.RefreshBtnBg();
				m_KnifeEnduraceController.RefreshBtnBg();
				m_KnifeSpeedController.RefreshBtnBg();
				m_OfflineTimeController.RefreshBtnBg();
				
				ShowUpgradePrestigeTip();
				break;
			}
			case (int) EventID.OnAddDiamondNum:
			{
				SetDiamondNumText();
				break;
			}
			case (int) EventID.OnShowCoinNum:
			{
				// These are unboxing casts, so the sender must pass a boxed double and a boxed
				// bool; a boxed float or int here throws InvalidCastException.
				double reward = (double) args[0];
				bool isCritic = (bool) args[1];

				float scale = 1;
				if (isCritic)
				{
					scale = 1.5f;
				}

				float deltaPosZ = TSingleton<WorldController>.S.GetKnifeDeltaPosZ();
				// The effect is placed 100 units below the panel's anchored position and raised
				// 100 units per unit of knife Z offset. For example, a delta of 0.5 gives a
				// vertical offset of -100 + 50 = -50. Critical hits draw the effect at 1.5 times
				// the normal scale.
				PlayCoinRewardEffect(reward, GetComponent<RectTransform>().anchoredPosition3D + new Vector3(0, (-100) + deltaPosZ * 100, 0), scale, isCritic);
				break;
			}
			case (int) EventID.OnBoostSpeedStart:
			{
				m_BoostSpeedTimeObj.SetActive(true);
				break;
			}
			case (int) EventID.OnBoostSpeedEnd:
			{
				m_BoostSpeedTimeObj.SetActive(false);
				break;
			}
			case (int) EventID.OnBoostValueStart:
			{
				m_BoostValueTimeObj.SetActive(true);
				break;
			}
			case (int) EventID.OnBoostValueEnd:
			{
				m_BoostValueTimeObj.SetActive(false);
				break;
			}
			case (int) EventID.OnBoostCriticStart:
			{
				m_BoostCriticTimeObj.SetActive(true);
				break;
			}
			case (int) EventID.OnBoostCriticEnd:
			{
				m_BoostCriticTimeObj.SetActive(false);
				break;
			}
			case (int) EventID.OnUpgradePrestigeLevel:
			{
				RefreshPrestigeLevel();
                
				// Refresh(true) is called on all six controllers because a new prestige level can
				// change what every upgrade shows.
				m_FoodValueController.Refresh(true);
				m_KnifeCriticController.Refresh(true);
				m_KnifeCriticValueController.Refresh(true);
				m_KnifeEnduraceController.Refresh(true);
				m_KnifeSpeedController.Refresh(true);
				m_OfflineTimeController.Refresh(true);
				
				RefreshCoinRatioText();
				break;
			}
			case (int) EventID.OnMainGameBtnPointDown:
			{
				// Scrolling is turned off while an upgrade button is pressed, so a press that
				// moves slightly does not also drag the scroll view; the pointer-up event turns
				// scrolling back on.
				m_ScrollView.enabled = false;
				break;
			}
			case (int) EventID.OnMainGameBtnPointUp:
			{
				m_ScrollView.enabled = true;
				break;
			}
			case (int) EventID.OnFlyBoxDestroyed:
			{
				// A destroyed fly box re-arms the fly-box timer, this time with the longer 60
				// second period.
				SetFlyBoxTimer();
				break;
			}
			case (int) EventID.OnCutObj:
			{
				// Each cut advances the click-reward progress bar.
				RefreshClick();
				break;
			}
		}
	}

	private void Update()
	{
		// Runs every frame. The countdown texts throttle themselves inside
		// RefreshBoostLeftTimeText.
		RefreshBoostLeftTimeText();

		// Keyboard A adds 100 diamonds and keyboard M opens the achievement toast for achievement
		// 1.
		if (Input.GetKeyDown(KeyCode.A))
		{
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(100);
		}
		
		if (Input.GetKeyDown(KeyCode.M))
		{
			var data = TSingleton<AchievementMgr>.S.GetAchievementData(1);
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.AchievementToastPanel, null, data);
		}
	}

	private void RefreshCoinRatioText()
	{
		// Shows the prestige multiplier for the current level as "x" followed by the factor.
		m_CoinRatioText.text = "x" + TDPrestigeConfigTable
			                       .GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel).ToString();
	}

	/// <summary>
	/// Handles each boost the same way. While time is left, the text is rewritten once the
	/// accumulator passes 0.9 seconds, so the first value appears about 0.9 seconds after the boost
	/// starts. When the time runs out, the text is cleared once and the flag stops further clears.
	/// </summary>
	private void RefreshBoostLeftTimeText()
	{
		if (TSingleton<BoostSpeedMgr>.S.GetLeftTime() > 0)
		{
			m_RefreshBoostSpeedTextTime += Time.deltaTime;
			if (m_RefreshBoostSpeedTextTime > 0.9f)
			{
				m_BoostSpeedText.text = DateFormatHelper.FormatTime(TSingleton<BoostSpeedMgr>.S.GetLeftTime());
				m_RefreshBoostSpeedTextTime = 0;
			}
			if (m_IsBoostSpeedTextSetEmpty)
			{
				m_IsBoostSpeedTextSetEmpty = false;
			}
		}
		else
		{
			if (!m_IsBoostSpeedTextSetEmpty)
			{
				m_BoostSpeedText.text = "";
				m_IsBoostSpeedTextSetEmpty = true;
			}
		}
		if (TSingleton<BoostValueMgr>.S.GetLeftTime() > 0)
		{
			m_RefreshBoostValueTextTime += Time.deltaTime;
			if (m_RefreshBoostValueTextTime > 0.9f)
			{
				m_BoostValueText.text = DateFormatHelper.FormatTime(TSingleton<BoostValueMgr>.S.GetLeftTime());
				m_RefreshBoostValueTextTime = 0;
			}
			if (m_IsBoostValueTextSetEmpty)
			{
				m_IsBoostValueTextSetEmpty = false;
			}
		}
		else
		{
			if (!m_IsBoostValueTextSetEmpty)
			{
				m_BoostValueText.text = "";
				m_IsBoostValueTextSetEmpty = true;
			}
		}
		if (TSingleton<BoostCriticMgr>.S.GetLeftTime() > 0)
		{
			m_RefreshBoostCriticTextTime += Time.deltaTime;
			if (m_RefreshBoostCriticTextTime > 0.9f)
			{
				m_BoostCriticText.text = DateFormatHelper.FormatTime(TSingleton<BoostCriticMgr>.S.GetLeftTime());
				m_RefreshBoostCriticTextTime = 0;
			}
			if (m_IsBoostCriticTextSetEmpty)
			{
				m_IsBoostCriticTextSetEmpty = false;
			}
		}
		else
		{
			if (!m_IsBoostCriticTextSetEmpty)
			{
				m_BoostCriticText.text = "";
				m_IsBoostCriticTextSetEmpty = true;
			}
		}
	}

	/// <summary>
	/// Writes the raw prestige level number into the prestige button's text.
	/// </summary>
	private void RefreshPrestigeLevel()
	{
		m_PrestigeLevelText.text = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel.ToString();
	}

	/// <summary>
	/// The first call creates the observer with 30 seconds. Later calls set 60 seconds and remove
	/// the observer from TimeUpdateMgr before the deferred add puts it back.
	/// </summary>
	private void SetFlyBoxTimer()
	{
		if (m_FlyBoxTimerObserver == null)
		{
			m_FlyBoxTimerObserver = new FlyBoxTimerObserver(30);
			m_FlyBoxTimerObserver.SetOnFinishAction(OnFlyBoxTimerReach);
		}
		else
		{
			m_FlyBoxTimerObserver.SetTotalSec(60);
			TSingleton<TimeUpdateMgr>.S.RemoveObserver(m_FlyBoxTimerObserver);
		}
		
		// The add to TimeUpdateMgr is deferred through CallWithDelay rather than done immediately.
		m_Mono.CallWithDelay(() =>
		{
			TSingleton<TimeUpdateMgr>.S.AddObserver(m_FlyBoxTimerObserver);
		});
	}

	/// <summary>
	/// A box only flies when an ad is ready. Otherwise the timer is simply re-armed for another 60
	/// seconds.
	/// </summary>
	private void OnFlyBoxTimerReach()
	{
		if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
		{
			SpawnFlyableBox();
		}
		else
		{
			Log.w("Want to show flyBox, but ad is not ready : " + Time.time);
			SetFlyBoxTimer();
		}
	}

	/// <summary>
	/// Loads the FlyableBox prefab, places it on this panel at a random x position along the top
	/// edge, and starts its flight.
	/// </summary>
	private void SpawnFlyableBox()
	{
		GameObject flyableBoxPrefab = ResLoader.Allocate("FlyableBox").LoadSync("FlyableBox") as GameObject;
		var flyBoxGo = GameObject.Instantiate(flyableBoxPrefab, transform, false);

		RectTransform rt = flyBoxGo.GetComponent<RectTransform>();
		rt.SetParent(transform);

		// random flying
		rt.localPosition = new Vector3(Random.Range(-Screen.width / 2, Screen.width / 2), Screen.height / 2, 0);
		rt.localEulerAngles = Vector3.zero;
		rt.localScale = Vector3.one;
		
		var itemID = GetFlyBoxItem();
		
		// num is an integer from 0 to 99, so values 51 to 99 (49 outcomes) fly right-to-left and 0
		// to 50 (51 outcomes) fly left-to-right.
		int num = Random.Range(0, 100);
		var boxType = num > 50 ? FlyableBox.FlyBoxType.R2L : FlyableBox.FlyBoxType.L2R;

		var flyableBox = rt.GetComponent<FlyableBox>();
		
		flyableBox.Fly(itemID, boxType);
	}

	public string GetFlyBoxItem()
	{
		return "";
	}

	/// <summary>
	/// The first arm waits 40 seconds; every re-arm after a firing waits 120. The observer is added
	/// again after a deferred call.
	/// </summary>
	private void SetBoostSpeedTimer()
	{
		if (m_BoostSpeedTimeObserver != null)
		{
			m_BoostSpeedTimeObserver.SetTotalSec(120);
		}
		else
		{
			m_BoostSpeedTimeObserver = new BoostSpeedTimerObserver(40);
			m_BoostSpeedTimeObserver.SetOnFinishAction(OnBoostSpeedTimerReach);
		}
		
		m_Mono.CallWithDelay(() =>
		{
			TSingleton<TimeUpdateMgr>.S.AddObserver(m_BoostSpeedTimeObserver);
		});
	}

	/// <summary>
	/// If an ad is ready, the video button is shown and hidden again after a delay of 20 unless a
	/// press has already hidden it. The timer is re-armed whether or not an ad was ready.
	/// </summary>
	private void OnBoostSpeedTimerReach()
	{
		if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
		{
			m_VideoBoostSpeedBtn.gameObject.SetActive(true);
			
			m_Mono.CallWithDelay(() =>
			{
				if (m_VideoBoostSpeedBtn.gameObject.activeSelf)
				{
					m_VideoBoostSpeedBtn.gameObject.SetActive(false);
				}
			}, 20);
		}
		else
		{
			Log.w("Want to show boost speed btn, but ad is not ready : " + Time.time);
		}

		SetBoostSpeedTimer();
	}

	/// <summary>
	/// The first arm waits 120 seconds and later arms wait 240, using the same arm-and-defer
	/// pattern as the speed timer.
	/// </summary>
	private void SetBoostValueTimer()
	{
		if (m_BoostValueTimeObserver != null)
		{
			m_BoostValueTimeObserver.SetTotalSec(240);
		}
		else
		{
			m_BoostValueTimeObserver = new BoostValueTimerObserver(120);
			m_BoostValueTimeObserver.SetOnFinishAction(OnBoostValueTimerReach);
		}

		m_Mono.CallWithDelay(() =>
		{
			TSingleton<TimeUpdateMgr>.S.AddObserver(m_BoostValueTimeObserver);
		});
	}

	/// <summary>
	/// Same show, auto-hide and re-arm flow as OnBoostSpeedTimerReach, for the value boost button.
	/// </summary>
	private void OnBoostValueTimerReach()
	{
		if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
		{
			m_VideoBoostValueBtn.gameObject.SetActive(true);
			
			m_Mono.CallWithDelay(() =>
			{
				if (m_VideoBoostValueBtn.gameObject.activeSelf)
				{
					m_VideoBoostValueBtn.gameObject.SetActive(false);
				}
			}, 20);
		}
		else
		{
			Log.w("Want to show boost value btn, but ad is not ready : " + Time.time);
		}

		SetBoostValueTimer();
	}

	/// <summary>
	/// The first arm waits 90 seconds and later arms wait 180.
	/// </summary>
	private void SetBoostCriticTimer()
	{
		if (m_BoostCriticTimeObserver != null)
		{
			m_BoostCriticTimeObserver.SetTotalSec(180);
		}
		else
		{
			m_BoostCriticTimeObserver = new BoostCriticTimerObserver(90);
			m_BoostCriticTimeObserver.SetOnFinishAction(OnBoostCriticTimerReach);
		}
			
		m_Mono.CallWithDelay(() =>
		{
			TSingleton<TimeUpdateMgr>.S.AddObserver(m_BoostCriticTimeObserver);
		});
	}

	/// <summary>
	/// Same show, auto-hide and re-arm flow as OnBoostSpeedTimerReach, for the critic boost button.
	/// </summary>
	private void OnBoostCriticTimerReach()
	{
		if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
		{
			m_VideoBoostCriticBtn.gameObject.SetActive(true);
			
			m_Mono.CallWithDelay(() =>
			{
				if (m_VideoBoostCriticBtn.gameObject.activeSelf)
				{
					m_VideoBoostCriticBtn.gameObject.SetActive(false);
				}
			}, 20);
		}
		else
		{
			Log.w("Want to show boost critic btn, but ad is not ready : " + Time.time);
		}

		SetBoostCriticTimer();
	}

	private void StartBoostSpeed()
	{
		PlayBoostSpeedVideo();
	}

	/// <summary>
	/// The placement ID is shared by all three boosts, and the name passed to Show tells them
	/// apart. The ad result comes back through OnAdBoostSpeedDone.
	/// </summary>
	private void PlayBoostSpeedVideo()
	{
		if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
		{
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

			AdDisplayer.Builder().SetForceShow(true)
				.SetOnAdShowResultCallback(OnAdBoostSpeedDone)
				.SetPlacementID("MainReward")
				.Show("ADBoostSpeed");
		}
	}

	private void OnAdBoostSpeedDone(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
	{
		if (isShowSuccess && isRewardSuccess)
		{
			// The speed boost starts before the confirm panel opens. The value and critic boosts
			// start after it. The achievement is counted only from the panel's close callback.
			TSingleton<BoostSpeedMgr>.S.InitBoost();
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ConfirmPanel, null,
				new ConfirmPanelData("", "effect_active_knifespeed", TDLanguageTable.Get("effect_active_knifespeed_title"), 
					string.Format(TDLanguageTable.Get("effect_active_knifespeed_detail"), 60), "", ()=>
				{
					TSingleton<AchievementMgr>.S.OnUseSpeedBoost();
				},null));
		}
	}

	private void StartBoostValue()
	{
		PlayBoostValueVideo();
	}

	private void PlayBoostValueVideo()
	{
		if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
		{
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

			AdDisplayer.Builder().SetForceShow(true)
				.SetOnAdShowResultCallback(OnAdBoostValueDone)
				.SetPlacementID("MainReward")
				.Show("ADBoostValue");
		}
	}

	/// <summary>
	/// Acts only when the ad both showed and granted its reward. The confirm text is formatted with
	/// 120, the gold boost achievement is counted from the panel's close callback, and
	/// BoostValueMgr starts its boost after the panel opens.
	/// </summary>
	private void OnAdBoostValueDone(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
	{
		if (isShowSuccess && isRewardSuccess)
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ConfirmPanel, null,
				new ConfirmPanelData("", "effect_active_foodvalue", TDLanguageTable.Get("effect_active_foodvalue_title"), 
					string.Format(TDLanguageTable.Get("effect_active_foodvalue_detail"), 120), "", ()=>
				{
					TSingleton<AchievementMgr>.S.OnUseGoldBoost();
				},null));
			
			TSingleton<BoostValueMgr>.S.InitBoost();
		}
	}

	private void StartBoostCritic()
	{
		PlayCriticValueVideo();
	}

	private void PlayCriticValueVideo()
	{
		if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
		{
			TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

			AdDisplayer.Builder().SetForceShow(true)
				.SetOnAdShowResultCallback(OnAdBoostCriticDone)
				.SetPlacementID("MainReward")
				.Show("ADBoostCritic");
		}
	}

	/// <summary>
	/// Same flow as the value boost, with the detail text formatted with 90 and the critic boost
	/// achievement counted when the panel closes.
	/// </summary>
	private void OnAdBoostCriticDone(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
	{
		if (isShowSuccess && isRewardSuccess)
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ConfirmPanel, null,
				new ConfirmPanelData("", "effect_active_critic", TDLanguageTable.Get("effect_active_critic_title"), 
					string.Format(TDLanguageTable.Get("effect_active_critic_detail"), 90), "", ()=>
				{
					TSingleton<AchievementMgr>.S.OnUseCriticBoost();
				},null));
			
			TSingleton<BoostCriticMgr>.S.InitBoost();
		}
	}

	private void SetCoinNumText()
	{
		// Coins are a double shown in shortened form through MinifyFormat; diamonds are shown as a
		// plain integer string.
		m_CoinNumText.text = m_PlayerInfoData.GetCoinNum().MinifyFormat();
	}

	private void SetDiamondNumText()
	{
		m_DiamondNumText.text = m_PlayerInfoData.GetDiamondNum().ToString();
	}

	/// <summary>
	/// Requests a store review at most once per device: the PlayerPrefs flag is set to 1 before the
	/// request, so later calls skip it.
	/// </summary>
	void ShowRatePanel()
	{
		int value = PlayerPrefs.GetInt(IS_RATE_PANEL_SHOWED, 0);
		if (value != 1)
		{
			PlayerPrefs.SetInt(IS_RATE_PANEL_SHOWED, 1);

			TMonoSingleton<RateMgr>.S.RequestReview();
		}
	}

	/// <summary>
	/// The upgrade handlers share one pattern: compare coins to the controller's upgrade cost,
	/// subtract that cost, raise the level by 1, refresh the button, and count the skill
	/// achievement. Both cost reads happen before the level is raised. When coins fall short, a
	/// close sound plays and a toast appears.
	/// </summary>
	private void OnFoodValueBtnClicked()
	{
		if (m_PlayerInfoData.GetCoinNum() >= m_FoodValueController.GetUpgradeCost())
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
            
			m_PlayerInfoData.AddCoinNum(-m_FoodValueController.GetUpgradeCost());
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddFoodValueLevel(1);
			m_FoodValueController.Refresh(true);
			
			TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.FoodValue);
		}
		else
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
			ShowNotEnoughCoinTip();
		}
	}

	private void OnOfflineBtnClicked()
	{
		if (m_PlayerInfoData.GetCoinNum() >= m_OfflineTimeController.GetUpgradeCost())
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
            
			m_PlayerInfoData.AddCoinNum(-m_OfflineTimeController.GetUpgradeCost());
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddOfflineLevel(1);
			m_OfflineTimeController.Refresh(true);
			
			TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.OfflineTime);
		}
		else
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
			ShowNotEnoughCoinTip();
		}
	}

	/// <summary>
	/// Follows the same pay-and-level pattern but reports no skill achievement.
	/// </summary>
	private void OnKnifeEnduraceBtnClicked()
	{
		if (m_PlayerInfoData.GetCoinNum() >= m_KnifeEnduraceController.GetUpgradeCost())
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");

			m_PlayerInfoData.AddCoinNum(-m_KnifeEnduraceController.GetUpgradeCost());
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeEnduranceLevel(1);
			m_KnifeEnduraceController.Refresh(true);
		}
		else
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
			ShowNotEnoughCoinTip();
		}
	}

	private void OnKnifeSpeedBtnClicked()
	{
		if (m_PlayerInfoData.GetCoinNum() >= m_KnifeSpeedController.GetUpgradeCost())
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");

			m_PlayerInfoData.AddCoinNum(-m_KnifeSpeedController.GetUpgradeCost());
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeSpeedLevel(1);
			m_KnifeSpeedController.Refresh(true);
			// Also broadcasts OnUpgradeKinfeSpeedLevel, so code outside this panel can react to
			// the new knife speed level.
			TSingleton<EventSystem>.S.Send(EventID.OnUpgradeKinfeSpeedLevel);
			
			TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.KnifeSpeed);
		}
		else
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
			ShowNotEnoughCoinTip();
		}
	}

	private void OnKnifeCriticBtnClicked()
	{
		if (m_PlayerInfoData.GetCoinNum() >= m_KnifeCriticController.GetUpgradeCost())
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
			
			m_PlayerInfoData.AddCoinNum(-m_KnifeCriticController.GetUpgradeCost());
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeCriticLevel(1);
			m_KnifeCriticController.Refresh(true);
			
			TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.CriticRate);
		}
		else
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
			ShowNotEnoughCoinTip();
		}
	}

	private void OnCriticValueBtnClicked()
	{
		if (m_PlayerInfoData.GetCoinNum() >= m_KnifeCriticValueController.GetUpgradeCost())
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
			
			m_PlayerInfoData.AddCoinNum(-m_KnifeCriticValueController.GetUpgradeCost());
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCriticValueLevel(1);
			m_KnifeCriticValueController.Refresh(true);
			
			TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.CriticValue);
		}
		else
		{
			TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
			ShowNotEnoughCoinTip();
		}
	}

	/// <summary>
	/// Opens a toast with the localized not-enough-gold text.
	/// </summary>
	private void ShowNotEnoughCoinTip()
	{
		TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TextToast, TDLanguageTable.Get("common_nogold"));
	}

	/// <summary>
	/// The effect object is parented to this panel's parent, not to the panel itself, and then
	/// placed at pos with the given scale.
	/// </summary>
	private void PlayCoinRewardEffect(double coinNum, Vector3 pos, float scale = 1.0f, bool iscritic = false)
	{
		var coinReward = TMonoSingleton<EffectMgr>.S.SpawnCoinReward(iscritic);
		coinReward.transform.SetParent(transform.parent);

		var rt = coinReward.GetComponent<CoinReward>();
		rt.ShowCoinRewardEffect(pos, coinNum, scale, iscritic);
	}

	/// <summary>
	/// Exposes the coin text so other code can read or swap the label.
	/// </summary>
	public Text CoinNumText
	{
		get { return m_CoinNumText; }
		set { m_CoinNumText = value; }
	}

	/// <summary>
	/// The tip never shows at prestige level 13 or higher. Below that, it shows while coins cover
	/// the cost of the next prestige level.
	/// </summary>
	private void ShowUpgradePrestigeTip()
	{
		int prestigeLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel;
		bool isCanShow;
		if (prestigeLevel >= 13)
		{
			isCanShow = false;
		}
		else
		{
			isCanShow = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >= TDPrestigeConfigTable.GetUpgradeCost(prestigeLevel + 1);
		}

		if (m_UpgradePrestigeTipTween == null)
		{
			m_UpgradePrestigeTipTween = DOTween.Sequence();
			m_UpgradePrestigeTipTween.Append(m_UpgradePrestigeBtn.transform.DOScale(1.2f, 0.2f));
			m_UpgradePrestigeTipTween.Append(m_UpgradePrestigeBtn.transform.DOScale(1f, 0.2f));
			// SetLoops(-1) repeats the grow-and-shrink pulse with no end; the sequence is only
			// paused or restarted, never rebuilt.
			m_UpgradePrestigeTipTween.SetLoops(-1);
		}

		if (isCanShow)
		{
			if (!m_UpgradePrestigeTipTween.IsPlaying())
			{
				// Restart only when the pulse is not already playing, so frequent coin events do
				// not keep resetting it mid-pulse.
				m_UpgradePrestigeTipTween.Restart(true);
			}
		}
		else
		{
			// Scale is snapped back to 1 before pausing, so the button does not stay enlarged at
			// whatever point the pulse was stopped.
			m_UpgradePrestigeBtn.transform.localScale = Vector3.one;
			if (m_UpgradePrestigeTipTween.IsPlaying())
			{
				m_UpgradePrestigeTipTween.Pause();
			}
		}
	}

	/// <summary>
	/// The bar length is the smaller of 100 + 50 per reward already claimed and 800 + 200 per
	/// prestige level above 1. At prestige 1 with no rewards, that is min(100, 800) = 100 cuts.
	/// After 20 rewards at prestige 1, it is min(1100, 800) = 800.
	/// </summary>
	private void SetClickMaxCount()
	{
		int prestigeLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel;
		var clickRewardTime = m_PlayerInfoData.clickRewardTime;
		var min1 = 100 + clickRewardTime * 50;
		var min2 = 800 + (prestigeLevel - 1) * 200;
		m_MaxClickCount = Mathf.Min(min1, min2);
	}

	private void RefreshClick()
	{
		m_CurClickCount++;
		// The cast to float avoids integer division; 25 cuts of 100 fill the bar to 0.25.
		m_ClickProgressBar.fillAmount = (float)m_CurClickCount / m_MaxClickCount;
		
		if (m_CurClickCount >= m_MaxClickCount)
		{
			// The bar is left full here; the next cut sets it to 1/m_MaxClickCount.
			m_CurClickCount = 0;

			// play anim
			PlayClickBoxAnim();
			GetClickReward();
			// The reward count is raised before SetClickMaxCount so the next bar length uses the
			// new count.
			m_PlayerInfoData.AddClickRewardTime(1);
			
			SetClickMaxCount();
		}
	}

	private void PlayClickBoxAnim()
	{
		// Plays animation "3" once on track 0, then switches to "1" when that entry completes. The
		// handler is attached to the new TrackEntry each time.
		m_SkeletonGraphic.AnimationState.SetAnimation(0, "3", false).Complete += delegate(TrackEntry entry)
		{
			m_SkeletonGraphic.AnimationState.SetAnimation(0, "1", false);
		}; 
	}

	/// <summary>
	/// Shown only for the reward; ShowClickCoinNumTip hides it again after 1.5 seconds.
	/// </summary>
	private void PlayMoneyBgAnim()
	{
		m_MoneySkeletonGraphic.gameObject.SetActive(true);
		m_MoneySkeletonGraphic.AnimationState.SetAnimation(0, "cool", false);
	}

	/// <summary>
	/// The reward is the food value cut value divided by 1.5, times the prestige factor, times a
	/// random integer from 300 to 479. For example, cut value 3, factor 2 and roll 300 give 3 / 1.5
	/// * 2 * 300 = 1200.
	/// </summary>
	private void GetClickReward()
	{
		TMonoSingleton<CoinSpawnMgr>.S.StartSpawnCoins();
		
		var offlineTimeRange = Random.Range(300, 480);
		var cutValue = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel);
		var factor = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);
		double reward = (cutValue / 1.5) * factor * offlineTimeRange;

		// The amount is fixed now but only credited after 2 seconds, together with the money
		// animation and the amount tip.
		m_Mono.CallWithDelay(() =>
		{
			PlayMoneyBgAnim();
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(reward);
			ShowClickCoinNumTip(reward);
		}, 2f);
	}

	/// <summary>
	/// Shows "+" and the shortened amount, then hides the tip and the money animation together
	/// after 1.5 seconds.
	/// </summary>
	private void ShowClickCoinNumTip(double reward)
	{
		m_AddClickCoinTipObj.SetActive(true);
		if (m_ClickRewardCoinNumText == null)
		{
			m_ClickRewardCoinNumText = m_AddClickCoinTipObj.GetComponentInChildren<TextMeshProUGUI>();
		}
		m_ClickRewardCoinNumText.text = "+" + reward.MinifyFormat();

		m_Mono.CallWithDelay(() =>
		{
			m_AddClickCoinTipObj.SetActive(false);
			m_MoneySkeletonGraphic.gameObject.SetActive(false);
		}, 1.5f);
	}

	/// <summary>
	/// Converts the touch start from screen space to world space with the canvas camera and plays
	/// the click effect there with a 0.5 argument, parented to this panel.
	/// </summary>
	public void On_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture)
	{
		var startPos = m_Canvas.worldCamera.ScreenToWorldPoint(gesture.startPosition);
		TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel("ClickEffect", startPos, 0.5f, transform);
	}

	/// <summary>
	/// Left empty; touch start is the only touch callback this panel acts on.
	/// </summary>
	public void On_TouchDown(HedgehogTeam.EasyTouch.Gesture gesture)
	{
	}

	public void On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture)
	{
	}

	public void On_Swipe(HedgehogTeam.EasyTouch.Gesture gesture)
	{
	}

	public void On_Drag(HedgehogTeam.EasyTouch.Gesture gesture, bool isTouchStartFromUI)
	{
	}

	public void On_LongTap(HedgehogTeam.EasyTouch.Gesture gesture)
	{
	}
}
