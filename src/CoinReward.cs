/*
 * Shows a floating coin amount at a given local position and then returns the object to the
 * UILoader pool. ShowCoinRewardEffect picks the normal or critical text, resets the transform and
 * calls DigitJump. DigitJump scales the object to a randomized size while it rises by a random
 * offset over 0.3 seconds. When the rise completes, SetAlpha stops any tweens on the texts and
 * image, then RecycleSelf hands the object back.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class CoinReward : MonoBehaviour
    {
        [SerializeField] private Image m_MoneyImage;
        [SerializeField] private Text m_TextCoinNum;
        [SerializeField] private Text m_CriticCoinNumText;
        /// <summary>
        /// Duration in seconds shared by the scale and move tweens in DigitJump.
        /// </summary>
        private float m_ChangeTime = 0.3f;
        private float m_HideTime = 0.8f;

        private RectTransform m_RectTransform;
        private float m_EndScale;

        Vector3 m_V3ChangePos = Vector3.zero;

        /// <summary>
        /// Caches the RectTransform; ShowCoinRewardEffect repeats the check because it can run
        /// before Start does.
        /// </summary>
        void Start ()
        {
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }
        }

        public void ShowCoinRewardEffect(Vector3 pos, double rewardSum, float scale,bool isCritic)
        {
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }

            // Both texts are toggled every time because a reused object keeps whichever text was
            // active from its last show.
            if (isCritic)
            {
                m_TextCoinNum.gameObject.SetActive(false);
                m_CriticCoinNumText.gameObject.SetActive(true);

                m_CriticCoinNumText.text = StringHelper.MinifyFormat(rewardSum);
            }
            else
            {
                m_TextCoinNum.gameObject.SetActive(true);
                m_CriticCoinNumText.gameObject.SetActive(false);

                m_TextCoinNum.text = StringHelper.MinifyFormat(rewardSum);
            }

            // Resetting scale and rotation undoes the previous jump, so every show starts from
            // scale one.
            m_RectTransform.localPosition = pos;
            m_RectTransform.localScale = Vector3.one;
            m_RectTransform.localEulerAngles = Vector3.zero;
            
            DigitJump(scale);
        }
        
        private void DigitJump(float scale)
        {
            // Example: scale 2 gives an end scale between 1.8 and 2.4.
            m_EndScale = Random.Range(0.9f * scale, 1.2f * scale);
            m_V3ChangePos = new Vector3(0, Random.Range(100f, 150f), 0);

            m_RectTransform.DOScale(m_EndScale, m_ChangeTime);
            // SetRelative makes the target an offset, so the object rises 100 to 150 units above
            // pos; this completion is the only path to recycling.
            m_RectTransform.DOLocalMove(m_V3ChangePos, m_ChangeTime).SetRelative().OnComplete(() =>
            {
                SetAlpha();
            });
        }
        
        /// <summary>
        /// Kills any tweens targeting the two texts and the image before the object is returned to
        /// the pool.
        /// </summary>
        private void SetAlpha()
        {
            m_TextCoinNum.DOKill();
            m_CriticCoinNumText.DOKill();
            m_MoneyImage.DOKill();
            RecycleSelf();
        }

        private void RecycleSelf()
        {
            TSingleton<UILoader>.S.RecycleObj(gameObject);
        }
    }
}
