using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// The clip that UIClipPanel lays around a target: at the given position, as wide as the target.
	/// </summary>
	public class UIClipImage : MonoBehaviour
	{
		public void ShowClip(RectTransform target, float height, Vector3 pos)
		{
			var rect = GetComponent<RectTransform>();
			rect.position = pos;
			rect.sizeDelta = new Vector2(target.sizeDelta.x, height);
		}
	}
}
