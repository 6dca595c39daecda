/*
 * Builds chart and ranking data from the Sales, Inventory, Goods and Category tables for a date
 * range, always keeping sales whose TimeSales lies between the start and end, both included.
 * ChartLine groups sale totals into periods with a SQLite strftime format that getStrFANDPeriod
 * derives from the time type. ChartByPeriod calls ChartLine and pads the result so each period
 * label from that helper appears once, in the helper's order. The Top methods rank goods by units
 * or amount, and Profit sums per-category profit into MyGoodsProfit objects sorted in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;

using System.Data.SQLite;

using Entity;

namespace DataProvider
{
    /// <summary>
    ///用来查找销售和库存期间数据的类
    /// </summary>
    public partial class ChartProvider
    {
        #region 折线图统计
        /// <summary>
        /// 折线图
        /// </summary>
        /// <param name="timeType">D:日期，W:星期，M：月份，Y,年份</param>
        /// <param name="timeStart">起始日期</param>
        /// <param name="timeEnd">截至日期</param>
        /// <returns>
        /// SalePeriod,销售期间
        /// UnitPrice,销售单价总额
        /// Discount,折扣总额
        /// PriceTotal,销售总额
        /// PriceInventory,成本总额
        /// CaculatedProfit,计算利润
        /// BusinessExpenses,营业费用
        /// CaculatedProfitTotal,销售计算总利润
        /// StockPeriod,库存盘点时期
        /// StockTotal,当前库存总额
        /// InventoryTotal,盘点前结余库存总额
        /// </returns>

        public static DataTable ChartLine(string timeType, DateTime timeStart, DateTime timeEnd)
        {
            string strF;// strF  表时间字符串
            ArrayList arrayPeriod;
            // getStrFANDPeriod fills both out values from the time type and range; here only strF
            // is used, bound as @strF so each sale's TimeSales collapses to its period label.
            getStrFANDPeriod(timeType, timeStart, timeEnd, out strF, out arrayPeriod);
            SQLiteParameter[] paras = new SQLiteParameter[] { 
                new SQLiteParameter("@TimeStart", timeStart),
                new SQLiteParameter("@TimeEnd", timeEnd),
                new SQLiteParameter("@strF", strF)
            };
            // The outer query gives one row per period of sales in range, summing the Sales money
            // columns, and a sum is NULL only when every value in that period is NULL. The
            // left-joined subquery groups the same sales by the same period and supplies
            // StockPeriod, which equals SalePeriod for each period that has sales. InventoryTotal
            // comes from a separate scalar subquery over every Inventory row with no date filter,
            // so every row carries the same value.
            string strSQL =
            "  SELECT strftime(@strF, TimeSales) as SalePeriod,  sum(UnitPrice) as UnitPrice,sum(Discount) as Discount,sum(PriceTotal) as PriceTotal,sum(PriceInventory) as PriceInventory,sum(CaculatedProfit) as CaculatedProfit,sum(BusinessExpenses) as BusinessExpenses,sum(CaculatedProfitTotal)as CaculatedProfitTotal, event.timeEvent as StockPeriod,(SELECT sum(IC.Number * IC.Price) FROM Inventory as IC ) as InventoryTotal  from sales left join (select strftime(@strF, Sales.TimeSales) as timeEvent,sum(inventory.price * inventory.number) as InventoryTotal from sales left join inventory on inventory.salesid = sales.id where sales.TimeSales >= @TimeStart and sales.TimeSales <= @TimeEnd  group by strftime(@strF, Sales.TimeSales) ) as event on strftime(@strF, Sales.TimeSales) = event.timeEvent where sales.TimeSales >= @TimeStart and sales.TimeSales <= @TimeEnd group by strftime(@strF, TimeSales);";
            return DBHelper.helper.ExecuteDataTable(strSQL, paras);
        }

        /// <summary>
        /// 按期间的折线图：起始到截至的每个期间一行，没有销售的期间只有 SalePeriod
        /// </summary>
        public static DataTable ChartByPeriod(string timeType, DateTime timeStart, DateTime timeEnd)
        {
            string strF;
            ArrayList arrayPeriod;
            // Called again only to get arrayPeriod, the full list of period labels; ChartLine
            // works out its own strF from the same arguments.
            getStrFANDPeriod(timeType, timeStart, timeEnd, out strF, out arrayPeriod);
            DataTable chart = ChartLine(timeType, timeStart, timeEnd);
            // Clone copies the columns but no rows, so imported rows and new rows share the
            // query's schema.
            DataTable chartByPeriod = chart.Clone();
            foreach (string period in arrayPeriod)
            {
                // Each expected period is looked up by comparing SalePeriod as text, a linear scan
                // per period. Example: periods P1, P2, P3 with sales only in P1 and P3 give three
                // rows, in that order, where P2 has only SalePeriod set.
                DataRow row = chart.Rows.Cast<DataRow>().FirstOrDefault(r => period.Equals(r["SalePeriod"].ToString()));
                if (row != null)
                {
                    chartByPeriod.ImportRow(row);
                }
                else
                {
                    // A padding row gets only SalePeriod; every other column stays DBNull.
                    row = chartByPeriod.NewRow();
                    row["SalePeriod"] = period;
                    chartByPeriod.Rows.Add(row);
                }
            }
            return chartByPeriod;
        }

        #endregion

        #region TOP统计

        #region  SEARCH BY DATE RANGE

        /// <summary>
        /// 查找指定时间段（数量）最畅销的货品列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="count"></param>
        /// <returns>[name,units] name:书名,units:销售数量</returns>
        public static DataTable TopSaleCount(DateTime start, DateTime end, int count = 10)
        {
            // Goods are grouped by Name, so distinct goods sharing a name are counted together.
            // Only goods with at least one Inventory row tied to a sale in range appear. Ties on
            // units are broken by name ascending, and LIMIT takes the count, so a count of 0
            // returns no rows.
            string strSQL =
                "SELECT Goods.Name,sum(Inventory.Number) as units " +
                "FROM Goods,Sales,Inventory " +
                "WHERE goods.ID = inventory.GoodsID and sales.ID = inventory.SalesID " +
                "and sales.TimeSales >= @TimeStart and sales.TimeSales <= @TimeEnd " +
                "GROUP BY goods.Name " +
                "ORDER BY sum(Inventory.Number) desc," +
                "goods.Name LIMIT @Count";
            SQLiteParameter[] paras = new SQLiteParameter[] { 
                new SQLiteParameter("@TimeStart", start),
                new SQLiteParameter("@TimeEnd", end),
                new SQLiteParameter("@Count", count)
            };
            return DBHelper.helper.ExecuteDataTable(strSQL, paras);
        }


        /// <summary>
        /// 查找指定时间段（数量）最滞销的货品列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="count"></param>
        /// <returns>[name,count] name:书名,count:数量</returns>
        public static DataTable TopStockCount(DateTime start, DateTime end, int count = 10)
        {
            // Same joins and grouping as TopSaleCount but ascending by units, so the smallest
            // sellers among goods sold in range come first; goods with no sales in range are
            // absent rather than listed with zero.
            string strSQL =
            "SELECT Goods.Name,Sum(Inventory.number) as count FROM Goods,Sales,Inventory WHERE goods.ID = inventory.GoodsID and sales.ID = inventory.SalesID and sales.TimeSales >= @TimeStart and sales.TimeSales <= @TimeEnd GROUP BY goods.Name ORDER BY count,goods.Name LIMIT @Count ;";
            
            SQLiteParameter[] paras = new SQLiteParameter[] { 
                new SQLiteParameter("@TimeStart", start),
                new SQLiteParameter("@TimeEnd", end),
                new SQLiteParameter("@Count", count)
            };
            return DBHelper.helper.ExecuteDataTable(strSQL, paras);
        }

        /// <summary>
        /// 查找指定时间段（总额）最畅销的货品列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="count"></param>
        /// <returns>[name,price] name:书名,price:销售总额</returns>
        public static DataTable TopSaleTotal(DateTime start, DateTime end, int count = 10)
        {
            // Ranks by the summed Number * Price of each goods' inventory rows in range, largest
            // first; for example rows 3 × 4.00 and 1 × 10.00 give a total of 22.00.
            string strSQL = "SELECT Goods.Name,sum( Inventory.Number * Inventory.Price ) as total FROM Goods,Sales,Inventory WHERE goods.ID = inventory.GoodsID and sales.ID = inventory.SalesID and sales.TimeSales >= @TimeStart and sales.TimeSales <= @TimeEnd GROUP BY goods.Name ORDER BY sum( Inventory.Number * Inventory.Price ) desc,goods.Name LIMIT @Count";
            SQLiteParameter[] paras = new SQLiteParameter[] { 
                new SQLiteParameter("@TimeStart", start),
                new SQLiteParameter("@TimeEnd", end),
                new SQLiteParameter("@Count", count)
            };
            return DBHelper.helper.ExecuteDataTable(strSQL, paras);
        }


        /// <summary>
        /// 查找指定时间段（总额）最滞销的货品列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="count"></param>
        /// <returns>[name,price] name:书名,price:销售总额</returns>
        public static DataTable TopStockTotal(DateTime start, DateTime end, int count = 10)
        {
            // Ascending counterpart of TopSaleTotal written with table aliases; its amount column
            // is named price rather than total.
            string strSQL = "select g.Name,sum(i.Number * i.price) as price from Goods as g,Sales as s,Inventory as i where g.ID = i.GoodsID and s.ID = i.SalesID and s.TimeSales >= @TimeStart and s.TimeSales <= @TimeEnd group by g.Name order by sum(i.Number * i.price),g.Name LIMIT @Count";
            SQLiteParameter[] paras = new SQLiteParameter[] { 
                new SQLiteParameter("@TimeStart", start),
                new SQLiteParameter("@TimeEnd", end),
                new SQLiteParameter("@Count", count)
            };
            return DBHelper.helper.ExecuteDataTable(strSQL, paras);
        }

        #endregion

        #endregion

        #region 利润统计

        /// <summary>
        /// 利润统计
        /// </summary>
        /// <param name="timeStart">起始日期</param>
        /// <param name="timeEnd">截至日期</param>
        /// <param name="cate">货品分类</param>
        /// <param name="count"></param>
        /// <returns>按销售计算总利润降序排列的分类利润列表</returns>
        public static List<MyGoodsProfit> Profit(DateTime timeStart, DateTime timeEnd, MyGoodsCate cate, int count = 0)
        {
            // The date condition is always applied; the category condition is appended only for a
            // named category other than the all-categories label.
            string where = " and s.TimeSales >= @TimeStart and s.TimeSales <= @TimeEnd";
            List<SQLiteParameter> paras = new List<SQLiteParameter>()
            {
                new SQLiteParameter("@TimeStart",timeStart),
                new SQLiteParameter("@TimeEnd",timeEnd),
            };
            if (cate != null && !String.IsNullOrEmpty(cate.Name) && cate.Name != "所有分类")
            {
                where += " and c.Name = @CateName";
                paras.Add(new SQLiteParameter("@CateName", cate.Name));
            }

            // Each Inventory row joined to its sale and goods adds the sale's UnitPrice minus the
            // goods price times the row's Number, so a sale with several rows counts its UnitPrice
            // once per row. Example: a sale with UnitPrice 100 and two rows of goods priced 10 × 2
            // and 5 × 4 in one category gives (100 − 20) + (100 − 20) = 160.
            string sel = "SELECT  c.Name as Category, sum( s.UnitPrice - (g.Price * i.Number) ) as total " +
                "FROM Category as c, Sales as s, Inventory as i, Goods as g " +
                "where g.CategoryID = c.ID and s.ID = i.SalesID and g.ID = i.GoodsID " +
                where +
                " group by c.Name";

            List<MyGoodsProfit> entrys = new List<MyGoodsProfit>();
            DataTable dataTable = DBHelper.helper.ExecuteDataTable(sel, paras.ToArray());
            foreach (DataRow dataRow in dataTable.Rows)
            {
                MyGoodsProfit o = new MyGoodsProfit();
                o.Name = dataRow["Category"].ToString();
                o.ProfitTotal = Convert.ToDouble(dataRow["total"]);
                entrys.Add(o);
            }
            // Sorts descending by ProfitTotal in memory because the query has no ORDER BY.
            entrys.Sort((o1, o2) => o2.ProfitTotal.CompareTo(o1.ProfitTotal));

            return entrys;
        }


        #endregion

    }
}
