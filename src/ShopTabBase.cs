/*
 * Base for shop tabs, holding inspector-assigned item views, a controller list and an empty
 * virtual Init for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShopTabBase : MonoBehaviour
    {
        [SerializeField] protected List<ShopItemView> m_ShopItemViewList = new List<ShopItemView>();
        protected List<ShopItemController> m_ShopItemControllerList = new List<ShopItemController>();

        public virtual void Init()
        {

        }
    }
}
