/*
 * Per-goods profit summary with average prices, totals and a sales count. Nothing here computes
 * these figures.
 */
namespace Entity
{
    public class MyGoodsProfit
    {
        public string Name { get; set; }
        public double AvgStockPrice { get; set; }
        public double AvgSalesPrice { get; set; }
        public double SumStockTotal { get; set; }
        /// <summary>
        /// The count is a whole number, while the money figures are doubles.
        /// </summary>
        public int SumSalesCount { get; set; }
        public double SumSalesTotal { get; set; }
        public double ProfitTotal { get; set; }
    }
}
