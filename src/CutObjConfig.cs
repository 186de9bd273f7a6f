using UnityEngine;

namespace SydaTia.Game
{
    // On a food prefab's root: its kind and its offset from the cutting spot.
    public class CutObjConfig : MonoBehaviour
    {
        public Vector3 InitPosOffset;
        public FoodType FoodType;
    }
}
