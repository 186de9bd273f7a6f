/*
 * Plays a coin burst. StartSpawnCoins drops up to 50 pooled coins at random points within 3 units
 * of this object. About 2.2 s after each drop, the coin stops colliding, flies for 0.5 s to a
 * fixed point near the top of the screen, and returns to the pool. Init must run first to load the
 * coin prefab, fill the pool and fetch m_Mono.
 */
using UnityEngine;
using Qarth;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace SydaTia.Game
{
    public class CoinSpawnMgr : TMonoSingleton<CoinSpawnMgr>
    {
        private ResLoader m_ResLoader;
        private int m_SpawnCount;
        private int m_MaxCount = 50;
        private float m_Radius = 3f;
        private Vector3 m_FinalPos = Vector3.zero;

        private MonoBehaviour m_Mono;
        
        public void Init()
        {
            m_ResLoader = ResLoader.Allocate("CoinPrefabLoader", null);
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("Coin3d", m_ResLoader.LoadSync("Coin3d") as GameObject, 100, 50);
            m_Mono = GetComponent<MonoBehaviour>();
        }

        public void StartSpawnCoins()
        {
            m_SpawnCount = 0;
            SetFinalPos();
            StartCoroutine(SpawnCoinCor());
        }

        private IEnumerator SpawnCoinCor()
        {
            while (m_SpawnCount < m_MaxCount)
            {
                m_SpawnCount++;
                SpawnOneCoin();
                // WaitForSeconds resumes at most once per frame, so the 50 coins take at least 50
                // frames to appear.
                yield return new WaitForSeconds(0.01f);
            }
        }

        private void SpawnOneCoin()
        {
            Vector2 tmpPos = Random.insideUnitCircle * m_Radius;
            Vector3 targetPos = transform.position + new Vector3(tmpPos.x, 0, tmpPos.y);
            GameObject coinGo = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("Coin3d");
            coinGo.transform.localScale =  new Vector3(0.75f,0.75f,0.75f);
            coinGo.transform.position = targetPos;
            coinGo.transform.parent = transform;
            // The int overload of Random.Range excludes its maximum, so each angle is a whole
            // number from -90 to 89.
            coinGo.transform.eulerAngles = new Vector3(Random.Range(-90, 90), Random.Range(-90, 90), 0);
            coinGo.GetComponent<Rigidbody>().isKinematic = false;
            coinGo.GetComponent<Collider>().enabled = true;
            coinGo.GetComponent<Rigidbody>().AddForce(new Vector3(0, -500, 0));

            m_Mono.CallWithDelay(() =>
            {
                coinGo.GetComponent<Collider>().enabled = false;
                coinGo.GetComponent<Rigidbody>().isKinematic = true;
                coinGo.transform.DOMove(m_FinalPos, 0.5f, false).OnComplete(() =>
                {
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(coinGo);

                });
                coinGo.transform.DOScale(0.6f, 0.3f);
            }, 2.2f);
        }

        private void SetFinalPos()
        {
            // The target is found once and then cached. If the ray hits nothing within 100 units,
            // the target stays zero, the coins fly to the world origin, and the ray is tried again
            // on the next burst. Screen.width / 3 uses integer division.
            if (m_FinalPos == Vector3.zero)
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 3, Screen.height * 19f / 20f, 0)), out hit, 100))
                {
                    m_FinalPos = hit.point;
                }
            }
        }
    }
}
