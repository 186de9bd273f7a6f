using UnityEngine;
using Qarth;
using ShatterToolkit;

namespace SydaTia.Game
{
    /// <summary>
    /// Chops while the auto-cut window lasts: the model goes down and up, and at the bottom the
    /// rays from CutPos slice the food at the knife's z; the knife then steps one slice along z.
    /// </summary>
    public class KnifeController
    {
        public int raycastCount = 3;
        public Vector3 m_CutDir = Vector3.right;

        private KnifeView m_View;
        private GameObject m_Model;
        private float m_StartPosZ;
        private float m_SliceWidth = 0.4f;
        private float m_BottomY = -0.5f;
        // 0 idle, 1 going down, 2 going up
        private int m_State;
        // Set when the food is finished, until the next food is under the knife.
        private bool m_IsFoodDone;
        private float m_Time;

        public KnifeController(KnifeView view)
        {
            m_View = view;
        }

        public void Init()
        {
            m_View.Init(this);
            m_StartPosZ = m_View.transform.position.z;
        }

        public void Update()
        {
            if (m_State == 0)
            {
                return;
            }
            // Each half of a chop takes the fall time, half that while the speed boost runs.
            float halfTime = TDKnifeSpeedTable.GetFallTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel);
            if (TSingleton<BoostSpeedMgr>.S.IsBoosting)
            {
                halfTime /= 2;
            }
            m_Time += Time.deltaTime;
            float t = Mathf.Min(m_Time / halfTime, 1f);
            m_View.KinfeModel.localPosition = new Vector3(0, (m_State == 1 ? t : 1 - t) * m_BottomY, 0);
            if (t < 1)
            {
                return;
            }
            m_Time = 0;
            if (m_State == 1)
            {
                m_State = 2;
                Cut();
            }
            else
            {
                m_State = TSingleton<WorldController>.S.GetKnifeAutoCutTime() > 0 ? 1 : 0;
            }
        }

        public void FixedUpdate()
        {
        }

        public void StartBoostMove()
        {
            if (m_State == 0)
            {
                m_State = 1;
                m_Time = 0;
            }
        }

        public bool IsCutting()
        {
            return m_State != 0;
        }

        public void ChangeModel(GameObject model)
        {
            if (m_Model != null)
            {
                GameObject.Destroy(m_Model);
            }
            m_Model = model;
            model.transform.parent = m_View.KinfeModel;
            model.transform.localPosition = Vector3.zero;
        }

        public float GetKnifePosZ()
        {
            return m_View.transform.position.z;
        }

        public KnifeView GetView()
        {
            return m_View;
        }

        private void SetKnifePosZ(float z)
        {
            Vector3 pos = m_View.transform.position;
            pos.z = z;
            m_View.transform.position = pos;
        }

        private void Cut()
        {
            ShatterTool tool = FindTarget();
            if (tool == null)
            {
                // Nothing left under the knife: the food is done. Strokes while the next food
                // slides in cut nothing.
                if (m_IsFoodDone)
                {
                    return;
                }
                m_IsFoodDone = true;
                TSingleton<AchievementMgr>.S.OnFoodCutted();
                TSingleton<EventSystem>.S.Send(EventID.OnCutNextObj);
                SetKnifePosZ(m_StartPosZ);
                return;
            }

            // The pieces are clones beside the original; the one behind the knife leaves with
            // the food's other pieces and is never hit again.
            m_IsFoodDone = false;
            float knifeZ = GetKnifePosZ();
            Transform parent = tool.transform.parent;
            tool.Split(new Plane[] { new Plane(Vector3.forward, new Vector3(0, 0, knifeZ)) });
            foreach (ShatterTool piece in parent.GetComponentsInChildren<ShatterTool>())
            {
                Collider collider = piece.GetComponent<Collider>();
                if (piece != tool && collider.bounds.center.z < knifeZ)
                {
                    piece.enabled = false;
                    collider.enabled = false;
                    TSingleton<WorldController>.S.AddSpawnedObj(piece.gameObject);
                }
            }
            SetKnifePosZ(knifeZ + m_SliceWidth);
            PayCut();
        }

        private ShatterTool FindTarget()
        {
            for (int i = 0; i < raycastCount; i++)
            {
                Vector3 from = m_View.CutPos.position + new Vector3(0f, (i - raycastCount / 2f) * 0.2f, 0f);
                foreach (RaycastHit hit in Physics.RaycastAll(from, m_CutDir, 100))
                {
                    ShatterTool tool = hit.collider.GetComponent<ShatterTool>();
                    if (tool != null && tool.enabled)
                    {
                        return tool;
                    }
                }
            }
            return null;
        }

        private void PayCut()
        {
            PlayerInfoData data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            double value = TDPrestigeConfigTable.GetFactor(data.prestigeLevel) * TDFoodValueTable.GetCutValue(data.foodValuelLevel);
            if (TSingleton<BoostValueMgr>.S.IsBoosting)
            {
                value *= 2;
            }
            bool isCritic = Random.Range(0, 100) < TDKnifeCriticTable.GetCriticRate(data.knifeCriticLevel) || TSingleton<BoostCriticMgr>.S.IsBoosting;
            if (isCritic)
            {
                value *= TDCriticValueTable.GetCriticValue(data.criticValueLevel);
                TSingleton<AchievementMgr>.S.OnCritic();
            }
            data.AddCoinNum(value);
            TSingleton<EventSystem>.S.Send(EventID.OnShowCoinNum, value, isCritic);
            TSingleton<EventSystem>.S.Send(EventID.OnCutObj);
        }
    }
}
