/*
 * Panel that passes an image's RectTransform, a height and a position from its open arguments to a
 * child UIClipImage found once at UI init.
 */
using UnityEngine;
using Qarth;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UIClipPanel : AbstractPanel
    {
        private UIClipImage m_ClipImage;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_ClipImage = GetComponentInChildren<UIClipImage>();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // args must hold a Transform, a float and a Vector3 in this order; fewer items or
            // other types throw on the index or cast.
            Transform image = (Transform)args[0];
            float imageHeight = (float)args[1];
            Vector3 pos = (Vector3)args[2];
            RectTransform imageRectTransform = image.GetComponent<RectTransform>();
            m_ClipImage.ShowClip(imageRectTransform, imageHeight, pos);
        }

    }
}
