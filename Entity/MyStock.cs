/*
 * A plain record tying a goods item to price, count, total, optional paid status and contact
 * fields.
 */
using System;

namespace Entity {
	public class MyStock {
		public string ID { get; set; }
		public MyGoods Goods { get; set; }
		public double Price { get; set; }
		public int Count { get; set; }
		/// <summary>
		/// Total is stored, not computed from Price and Count.
		/// </summary>
		public double Total { get; set; }
		public PayStatus? IsPaid { get; set; }
		public DateTime Date { get; set; }
		public string Contact { get; set; }
		public string Remark { get; set; }
		public string Operator { get; set; }
		public string Name { get; set; }
		public string Address { get; set; }
		public DateTime TimeCrea { get; set; }
	}
}
