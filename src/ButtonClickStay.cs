using System;
using Qarth;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
	/// <summary>
	/// Press and hold: clickAction runs on pointer down, then every 0.1 s after the first 0.4 s
	/// while the pointer stays down.
	/// </summary>
	public class ButtonClickStay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public Action clickAction;

		private bool m_IsDown;
		private float m_NextClickTime;

		public void OnPointerDown(PointerEventData eventData)
		{
			m_IsDown = true;
			m_NextClickTime = Time.time + 0.4f;
			TSingleton<Qarth.EventSystem>.S.Send(EventID.OnMainGameBtnPointDown);
			clickAction();
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			m_IsDown = false;
			TSingleton<Qarth.EventSystem>.S.Send(EventID.OnMainGameBtnPointUp);
		}

		private void Update()
		{
			if (m_IsDown && Time.time >= m_NextClickTime)
			{
				m_NextClickTime += 0.1f;
				clickAction();
			}
		}
	}
}
