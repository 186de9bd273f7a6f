// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems (Unity UI), UnityEngine.Canvas and TMPro (TextMeshPro)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
		public void RemoveListener(TAction call) => m_Calls.Remove(call);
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
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public class PointerEventData
	{
		public Vector2 position, pressPosition;
	}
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
		internal static string Quote(string s) => " \"" + (s ?? "").Replace("\n", "\\n") + "\"";
	}
	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1;
		public Type type;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		public void SetNativeSize() { if (sprite) rectTransform.sizeDelta = sprite.rect.size; }
		internal override string Info() =>
			(type == Type.Filled || fillAmount < 1 ? " fill=" + fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + (sprite ? " sprite=" + sprite.name : "");
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get => m_Text; set => m_Text = value; }
		internal override string Info() => Quote(text);
	}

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
		public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
	}

	// A toggle belongs to its `group`, or to a ToggleGroup on its parent; turning one on turns its group's siblings off.
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group
		{
			get => m_Group ? m_Group : transform.parent ? transform.parent.GetComponent<ToggleGroup>() : null;
			set => m_Group = value;
		}
		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (value && group && transform.parent)
					foreach (var t in transform.parent.GetComponentsInChildren<Toggle>(true).Where(t => t != this && t.group == group)) t.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
		public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn || (group && !group.allowSwitchOff); }
		internal override string Describe() => base.Describe() + " isOn=" + (isOn ? "true" : "false");
	}

	public class ScrollRect : UIBehaviour { }
}

namespace TMPro
{
	public class TMP_Text : UnityEngine.UI.MaskableGraphic
	{
		[UnityEngine.SerializeField] string m_text = "";
		public virtual string text { get => m_text; set => m_text = value; }
		internal override string Info() => Quote(text);
	}
	public class TextMeshProUGUI : TMP_Text { }
}
