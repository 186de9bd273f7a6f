using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// The bonus box that crosses the top of the screen in 5 s. Tapped, it opens FlyBoxRewardPanel.
	/// Gone either way, it sends OnFlyBoxDestroyed once and destroys itself.
	/// </summary>
	public class FlyableBox : MonoBehaviour
	{
		public enum FlyBoxType { L2R, R2L }

		[SerializeField] private Button m_Button;
		private bool m_IsGone;

		public void Fly(string itemId, FlyBoxType type)
		{
			m_Button.onClick.AddListener(() =>
			{
				TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FlyBoxRewardPanel, itemId);
				Gone();
			});

			// From just off one side edge to just off the other.
			float edgeX = Screen.width / 2 + 100;
			float fromX = type == FlyBoxType.L2R ? -edgeX : edgeX;
			Vector3 pos = transform.localPosition;
			transform.localPosition = new Vector3(fromX, pos.y, pos.z);
			transform.DOLocalMove(new Vector3(-fromX, pos.y, pos.z), 5f).SetEase(Ease.Linear).OnComplete(Gone);
		}

		private void Gone()
		{
			if (m_IsGone)
			{
				return;
			}
			m_IsGone = true;
			transform.DOKill();
			TSingleton<EventSystem>.S.Send(EventID.OnFlyBoxDestroyed);
			Destroy(gameObject);
		}
	}
}
