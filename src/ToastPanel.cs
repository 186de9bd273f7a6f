using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// TextToast and Tip: shows args[0] (a string) and closes itself 1.5 s later.
	/// </summary>
	public class ToastPanel : AbstractPanel
	{
		[SerializeField] private Text m_Text;

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			m_Text.text = (string)args[0];
			this.CallWithDelay(CloseSelfPanel, 1.5f);
		}
	}
}
