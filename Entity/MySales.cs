using System;

namespace Entity
{
    /// <summary>
    /// 销售
    /// </summary>
    public class MySales
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 商品
        /// </summary>
        public MyGoods Goods { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double Total { get; set; }
        /// <summary>
        /// 结算
        /// </summary>
        public PayStatus? IsPaid { get; set; }
        /// <summary>
        /// 销售日期
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        public string Contact { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string Operator { get; set; }
        /// <summary>
        /// Together with SalesAddress this identifies a sale: inserting a name already recorded at
        /// the same address is refused, while a different name at that address is accepted.
        /// </summary>
        public string Name { get; set; }
        public string SalesAddress { get; set; }
        /// <summary>
        /// Unlike Price and Total these two are decimal, so arithmetic mixing them needs an
        /// explicit conversion.
        /// </summary>
        public decimal Discount { get; set; }
        public decimal BusinessExpenses { get; set; }
        public DateTime TimeCrea { get; set; }
    }
}
