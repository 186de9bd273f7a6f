using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// Shows the share of the auto-cut window left while it runs; hidden when it is over.
	/// </summary>
	public class KnifeActiveTip : MonoBehaviour
	{
		[SerializeField] private Image m_FillImage;

		public void Init()
		{
			m_FillImage.gameObject.SetActive(false);
		}

		private void Update()
		{
			float percent = TSingleton<WorldController>.S.GetKnifeAutoCutTimePercent();
			m_FillImage.gameObject.SetActive(percent > 0);
			m_FillImage.fillAmount = percent;
		}
	}
}
