// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems (Unity UI), UnityEngine.Canvas and TMPro (TextMeshPro)
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		[SerializeField] Camera m_WorldCamera;
		public Camera worldCamera { get => m_WorldCamera; set => m_WorldCamera = value; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Runtime listeners only; a clone starts with none, as in Unity.
	[Serializable]
	public abstract class UnityEventBase<TAction> where TAction : Delegate
	{
		readonly List<TAction> m_Calls = new List<TAction>();
		public void AddListener(TAction call) => m_Calls.Add(call);
		public void RemoveAllListeners() => m_Calls.Clear();
		protected TAction[] Calls => m_Calls.ToArray();
	}
	[Serializable]
	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void Invoke() { foreach (var c in Calls) c(); }
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 arg0) { foreach (var c in Calls) c(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public class PointerEventData { }
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		public RectTransform rectTransform => (RectTransform)transform;
		internal override string Describe() => enabled ? Info() : null;
		internal virtual string Info() => null;
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		// A stand-in sprite is 100×100.
		public void SetNativeSize() { if (sprite) rectTransform.sizeDelta = new Vector2(100, 100); }
		internal override string Info() =>
			(fillAmount < 1 ? " fill=" + fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + (sprite ? " sprite=" + sprite.name : "");
	}

	// The stand-in's own base of Text and TextMeshProUGUI: the text that `type` sets and `show` prints.
	public class TextGraphic : Graphic
	{
		[SerializeField] string m_Text = "";
		public string text { get => m_Text; set => m_Text = value; }
		internal override string Info() => " \"" + (m_Text ?? "").Replace("\n", "\\n") + "\"";
	}
	public class Text : TextGraphic { }

	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		internal override string Describe() => interactable ? null : " interactable=false";
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
		/// <summary>
		/// Invokes onClick with no active or interactable check, unlike Unity's Button, which
		/// checks both before pressing; here the player's click command makes those checks.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
	}

	public class ToggleGroup : UIBehaviour { }

	// Toggles under a ToggleGroup: turning one on turns its siblings off, and a click does not turn it off.
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		/// <summary>
		/// A toggle counts as grouped when its parent holds a ToggleGroup, unlike Unity, where a
		/// Toggle joins the group set in its group field, and the group's allowSwitchOff can let a
		/// click turn it off.
		/// </summary>
		bool Grouped => transform.parent && transform.parent.GetComponent<ToggleGroup>();
		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (value && Grouped)
					foreach (var t in transform.parent.m_Children.ToArray())
						if (t.GetComponent<Toggle>() is Toggle o && o != this) o.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
		public void OnPointerClick(PointerEventData eventData) => isOn = !isOn || Grouped;
		internal override string Describe() => base.Describe() + " isOn=" + (isOn ? "true" : "false");
	}

	public class ScrollRect : UIBehaviour { }
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.TextGraphic { }
}
