/*
 * Exposes one upgrade button's widgets, assigned in the Inspector, as read-only properties, so
 * controller code can set its texts, progress and images without holding references of its own.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// Serialized widget references of one upgrade button on the main panel. The Button carries a
	/// ButtonClickStay.
	/// </summary>
	public class MainGameButtonView : MonoBehaviour
	{
		/// <summary>
		/// The fields stay private so that only the Inspector assigns them; the getters below are
		/// the only way other code reaches them.
		/// </summary>
		[SerializeField] private Button m_Button;
		/// <summary>
		/// A Spine skeleton drawn inside the UI canvas rather than as a world renderer.
		/// </summary>
		[SerializeField] private SkeletonGraphic m_BigUpdateEffect;
		[SerializeField] private Text m_LevelText;
		[SerializeField] private Text m_UpgradeCostText;
		[SerializeField] private Text m_ValueText;
		[SerializeField] private Image m_ProgressBar;
		[SerializeField] private RectTransform m_ProgressStar;
		[SerializeField] private Image m_BtnImage;
		[SerializeField] private Image m_ArrowImage;

		/// <summary>
		/// Each property only returns its serialized field; a field left empty in the Inspector
		/// comes back null.
		/// </summary>
		public Button Button { get { return m_Button; } }
		public SkeletonGraphic BigUpdateEffect { get { return m_BigUpdateEffect; } }
		public Text LevelText { get { return m_LevelText; } }
		public Text UpgradeCostText { get { return m_UpgradeCostText; } }
		public Text ValueText { get { return m_ValueText; } }
		public Image ProgressBar { get { return m_ProgressBar; } }
		public RectTransform ProgressStar { get { return m_ProgressStar; } }
		public Image BtnImage { get { return m_BtnImage; } }
		public Image ArrowImage { get { return m_ArrowImage; } }
	}
}
