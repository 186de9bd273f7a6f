// Stand-in for the Qarth framework's UI: UIMgr, UIRoot, AbstractPanel, AbstractAnimPanel, EngineUI, BackKeyCodeResult.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
	public enum EngineUI { MaskPanel }

	public enum BackKeyCodeResult { IGNORE, PROCESS }

	public class UIRoot : MonoBehaviour
	{
		public Canvas rootCanvas;
	}

	public class UIMgr : TMonoSingleton<UIMgr>
	{
		private readonly Dictionary<string, AbstractPanel> m_Panels = new Dictionary<string, AbstractPanel>();
		private UIRoot m_Root;

		public void OpenPanel<T>(T uiID, params object[] args) => OpenTopPanel(uiID, null, args);

		// The panel `UI/<uiID>` is made once under UIRoot and kept; every open brings it to the top.
		public void OpenTopPanel<T>(T uiID, Action<AbstractPanel> listener, params object[] args)
		{
			string name = uiID.ToString();
			if (!m_Panels.TryGetValue(name, out var panel) || panel == null)
			{
				if (m_Root == null)
				{
					m_Root = new GameObject("UIRoot").AddComponent<UIRoot>();
					m_Root.rootCanvas = m_Root.gameObject.AddComponent<Canvas>();
					m_Root.rootCanvas.worldCamera = Camera.main;
				}
				GameObject go = Instantiate(Resources.Load<GameObject>("UI/" + name), m_Root.transform);
				go.name = name;
				m_Panels[name] = panel = go.GetComponent<AbstractPanel>();
				panel.Open(true, args);
			}
			else
			{
				panel.Open(false, args);
			}
			listener?.Invoke(panel);
		}

		private void Update()
		{
			if (m_Root == null || !Input.GetKeyDown(KeyCode.Escape))
			{
				return;
			}
			for (int i = m_Root.transform.childCount - 1; i >= 0; i--)
			{
				var panel = m_Root.transform.GetChild(i).GetComponent<AbstractPanel>();
				if (panel != null && panel.gameObject.activeSelf && panel.OnBackKeyDown() == BackKeyCodeResult.PROCESS)
				{
					return;
				}
			}
		}
	}

	public class AbstractPanel : MonoBehaviour
	{
		private GameObject m_Mask;
		private readonly List<(object key, EventSystem.OnEvent fun)> m_Events = new List<(object, EventSystem.OnEvent)>();

		internal void Open(bool init, object[] args)
		{
			if (init)
			{
				OnUIInit();
			}
			gameObject.SetActive(true);
			transform.SetAsLastSibling();
			OnPanelOpen(args);
			OnPanelShowComplete();
		}

		protected virtual void OnUIInit() { }
		protected virtual void OnPanelOpen(params object[] args) { }
		protected virtual void OnPanelShowComplete() { }
		protected virtual void OnPanelHideComplete() { }
		protected virtual void OnClose() { }
		public virtual BackKeyCodeResult OnBackKeyDown() => BackKeyCodeResult.IGNORE;

		// The depend panel is a plain object just below this panel; it closes with it.
		protected void OpenDependPanel(EngineUI id)
		{
			if (m_Mask == null)
			{
				m_Mask = new GameObject(id.ToString());
				m_Mask.transform.SetParent(transform.parent, false);
			}
			m_Mask.SetActive(true);
			m_Mask.transform.SetAsLastSibling();
			transform.SetAsLastSibling();
		}

		protected void RegisterEvent(object key, EventSystem.OnEvent fun)
		{
			TSingleton<EventSystem>.S.Register(key, fun);
			m_Events.Add((key, fun));
		}

		protected void CloseSelfPanel()
		{
			OnClose();
			if (m_Mask != null)
			{
				m_Mask.SetActive(false);
			}
			m_Events.ForEach(e => TSingleton<EventSystem>.S.UnRegister(e.key, e.fun));
			m_Events.Clear();
			gameObject.SetActive(false);
		}
	}

	public class AbstractAnimPanel : AbstractPanel
	{
		protected void HideSelfWithAnim() => OnPanelHideComplete();
	}
}
