/*
 * Plain entity pairing a sales record ID with a goods ID.
 */
namespace Entity
{
    /// <summary>
    /// 货品进出明细
    /// </summary>
    public class MyInventory
    {
        public string SalesID { get; set; }
        public string GoodsID { get; set; }
    }
}
