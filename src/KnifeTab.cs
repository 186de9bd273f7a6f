/*
 * Wraps each shop item view in a Knife controller, initializes it and keeps it in the tab's
 * controller list.
 */
namespace SydaTia.Game 
{
	public class KnifeTab : ShopTabBase 
	{
		public override void Init ()
		{         
			foreach (var shopItemView in m_ShopItemViewList) 
			{
				var ctrl = new ShopItemController (shopItemView, ShopItemType.Knife);
				ctrl.Init ();
				m_ShopItemControllerList.Add (ctrl);
			}
		}
	}
}
