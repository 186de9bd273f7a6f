/*
 * Spawns short-lived visual effects: coin popups allocated from UILoader's pool, and prefabs
 * loaded by name from Resources/Prefabs that either fly from one world point to another or stay in
 * place for a set time. SpawnEffect serves both effect methods, and each of them destroys its own
 * instance, so callers keep no reference to it.
 */
using System;
using UnityEngine;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    /// <summary>
    /// Coin popups (pooled in UILoader) and short-lived effects loaded from Prefabs/.
    /// </summary>
    public class EffectMgr : TMonoSingleton<EffectMgr>
    {
        // Where the diamond counter sits on screen.
        public Vector3 diamondPos = new Vector3(600, 1220, 0);

        public GameObject SpawnCoinReward(bool isCritic)
        {
            return TSingleton<UILoader>.S.Allocate("CoinReward");
        }

        public void ShowRewardTrailEffect(string name, Vector3 from, Vector3 to, Action onComplete)
        {
            GameObject effect = SpawnEffect(name, transform);
            effect.transform.position = from;
            // The trail tweens for 0.8 s; its instance is destroyed before onComplete runs, and a
            // null onComplete is skipped.
            effect.transform.DOMove(to, 0.8f).OnComplete(() =>
            {
                Destroy(effect);
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }

        public void ShowUIEffectInPanel(string name, Vector3 pos, float seconds, Transform parent)
        {
            GameObject effect = SpawnEffect(name, parent);
            effect.transform.position = pos;
            this.CallWithDelay(() => Destroy(effect), seconds);
        }

        private GameObject SpawnEffect(string name, Transform parent)
        {
            GameObject effect = Instantiate(Resources.Load("Prefabs/" + name)) as GameObject;
            effect.transform.SetParent(parent);
            return effect;
        }
    }
}
