/*
 * Holds the background image name, title and content image name for an effect panel; all three are
 * set by the constructor and default to empty.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class EffectActivePanelData
    {
        public string bgImageName = string.Empty;
        public string titleText = string.Empty;
        public string contentImageName = string.Empty;

        public EffectActivePanelData(string bgImageName, string titleText, string contentImageName)
        {
            this.bgImageName = bgImageName;
            this.titleText = titleText;
            this.contentImageName = contentImageName;
        }
    }
}
