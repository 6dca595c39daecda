/*
 * The goods record plus integer minimum and maximum bounds on price and inventory.
 */
namespace Entity {
	public class MyGoodsFilter : MyGoods {
		public int PriceMin { get; set; }
		public int PriceMax { get; set; }
		public int InventoryCountMin { get; set; }
		public int InventoryCountMax { get; set; }
	}
}
