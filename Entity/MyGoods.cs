/*
 * A plain record for one goods item with price, stock levels, optional averages and status,
 * running stock and sales totals, and timestamps; it has no logic, so callers fill and read each
 * property.
 */
using System;

namespace Entity {
	public class MyGoods {
		public string ID { get; set; }
		public string Name { get; set; }
		public string Code { get; set; }
		/// <summary>
		/// Nothing here keeps Cate in step with CategoryID and CategoryName below.
		/// </summary>
		public MyGoodsCate Cate { get; set; }
		public double Price { get; set; }
		public double Discount { get; set; }
		public int Inventory { get; set; }
		public int InventoryMin { get; set; }
		public GoodsStatus? Status { get; set; }
		public string Remark { get; set; }
		public double? AvgStockPrice { get; set; }
		public double? AvgSalesPrice { get; set; }
		public double? LastStockPrice { get; set; }
		public double? LastSalesPrice { get; set; }
		public int SumStockCount { get; set; }
		public double SumStockTotal { get; set; }
		public int SumSalesCount { get; set; }
		public double SumSalesTotal { get; set; }
		public string ContactID { get; set; }
		public string CategoryID { get; set; }
		public string CategoryName { get; set; }
		public string Contact { get; set; }
		public DateTime TimeModi { get; set; }
		public DateTime TimeCrea { get; set; }
	}
}
