/*
 * Two states for a goods item: on sale or off sale.
 */
namespace Entity {
	public enum GoodsStatus {
		OnSale,
		OffSale
	}
}
