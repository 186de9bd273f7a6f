/*
 * Holds the knife's scene references (two cut-point transforms and the model transform) as
 * read-write properties. Once Init supplies a KnifeController, it also draws that controller's cut
 * rays in the editor.
 */
namespace SydaTia.Game
{
    using UnityEngine;

    public class KnifeView : MonoBehaviour
    {
        [SerializeField]
        private Transform m_CutPos;

        public Transform CutPos
        {
            get
            {
                return m_CutPos;
            }
            set
            {
                m_CutPos = value;
            }
        }
        [SerializeField]
        private Transform m_KinfeModel;

        public Transform KinfeModel
        {
            get
            {
                return m_KinfeModel;
            }
            set
            {
                m_KinfeModel = value;
            }
        }
        [SerializeField]
        private Transform m_CutPos2;

        public Transform CutPos2
        {
            get
            {
                return m_CutPos2;
            }
            set
            {
                m_CutPos2 = value;
            }
        }
        private KnifeController m_KnifeController;
        
        /// <summary>
        /// Gizmo lines appear only after this call, because OnDrawGizmos reads raycastCount and
        /// m_CutDir from the controller stored here.
        /// </summary>
        public void Init(KnifeController controller)
        {
            m_KnifeController = controller;
        }
        
        // Use this for initialization
        void Start()
        {
        }
        
        /// <summary>
        /// Draws raycastCount lines starting at CutPos, spaced 0.2 apart on Y around it, each
        /// running 100 units along m_CutDir. For 4 rays the Y offsets are -0.4, -0.2, 0 and 0.2.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (m_KnifeController == null)
            {
                return;
            }

            for (int i = 0; i < m_KnifeController.raycastCount; i++)
            {
                Gizmos.color = Color.red;
                Debug.DrawLine(CutPos.transform.position + new Vector3(0f, (i - m_KnifeController.raycastCount / 2f) * 0.2f, 0f), 
                    CutPos.transform.position + new Vector3(0f, (i - m_KnifeController.raycastCount / 2f) * 0.2f, 0f) + m_KnifeController.m_CutDir * 100);
            }
        }
    }
}
