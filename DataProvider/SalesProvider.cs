/*
 * Reads and writes the Sales table. Lookups build a where fragment from a MySales or
 * MySalesFilter, run it through the private GetList and convert rows with GetEntryFromRow. Insert
 * refuses a sale whose name already exists among matching sales. Delete first takes the sale out
 * of each affected goods' stock count and average cost, then removes the sale.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Entity;
using System.Data.SQLite;
using System.Data;

namespace DataProvider
{
    public class SalesProvider
    {
        public static int GetCount()
        {
          return Convert.ToInt32(DBHelper.helper.ExecuteScalar("select count(*) from Sales"));
        }
        public static MySales GetOne(MySales filter)
        {
            List<MySales> list = GetList(filter, 1);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public static List<MySales> GetList(MySales filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MySales> entrys = GetList(where, paras, count);
            return entrys;
        }
        /// <summary>
        /// Searches by name only, as a substring match.
        /// </summary>
        public static List<MySales> Search(MySalesFilter filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MySales> entrys = GetList(where, paras, count);
            return entrys;
        }

        private static List<MySales> GetList(string where, List<SQLiteParameter> paras, int count)
        {
            // Each fragment begins with and, so where 1=1 joins it; a count of 0 or less becomes
            // LIMIT -1, which SQLite reads as no limit.
            string sql = "select * from Sales " + (!string.IsNullOrEmpty(where) ? "where 1=1" + where : "") + " limit " + (count > 0 ? count : -1);
            List<MySales> entrys = new List<MySales>();
            var dataTable = DBHelper.helper.ExecuteDataTable(sql, paras.ToArray());
            foreach (DataRow dataRow in dataTable.Rows)
            {
                MySales entry = GetEntryFromRow(dataRow);
                entrys.Add(entry);
            }
            return entrys;
        }

        private static void ApplyFilter(MySales filter, out string where, out List<SQLiteParameter> paras)
        {
            where = "";
            paras = new List<SQLiteParameter>();
            if (filter != null)
            {
                // SalesAddress and ID must match exactly, while Name matches as a substring.
                if (!String.IsNullOrEmpty(filter.SalesAddress))
                {
                    where += " and SalesAddress = @SalesAddress";
                    paras.Add(new SQLiteParameter("@SalesAddress", filter.SalesAddress));
                }
                if (!String.IsNullOrEmpty(filter.Name))
                {
                    where += " and Name like @Name";
                    paras.Add(new SQLiteParameter("@Name", string.Format("%{0}%", filter.Name)));
                }
                //key索引
                if (!String.IsNullOrEmpty(filter.ID))
                {
                    where += " and ID = @ID";
                    paras.Add(new SQLiteParameter("@ID", filter.ID));
                }
            }
        }
        private static void ApplyFilter(MySalesFilter filter, out string where, out List<SQLiteParameter> paras)
        {
            where = "";
            paras = new List<SQLiteParameter>();

            if (filter != null)
            {
                if (!String.IsNullOrEmpty(filter.Name))
                {
                    where += " and Name like @Name";
                    paras.Add(new SQLiteParameter("@Name", string.Format("%{0}%", filter.Name)));
                }
            }
        }

        internal static MySales GetEntryFromRow(DataRow dr)
        {
            MySales entry = new MySales();
            // Every column is checked for DBNull, so a missing value leaves the property at its
            // default. TimeSales maps to Date, UnitPrice to Price and PriceTotal to Total.
            if (dr["ID"] != DBNull.Value)
            {
                entry.ID = dr["ID"].ToString();
            }
            if (dr["TimeSales"] != DBNull.Value)
            {
                // The stored value is parsed from its string form, so it must be text that
                // DateTime.Parse accepts under the current culture.
                entry.Date = DateTime.Parse(dr["TimeSales"].ToString());
            }
            if (dr["TimeCrea"] != DBNull.Value)
            {
                entry.TimeCrea = DateTime.Parse(dr["TimeCrea"].ToString());
            }
            if (dr["SalesAddress"] != DBNull.Value)
            {
                entry.SalesAddress = dr["SalesAddress"].ToString();
            }
            if (dr["Name"] != DBNull.Value)
            {
                entry.Name = dr["Name"].ToString();
            }
            if (dr["UnitPrice"] != DBNull.Value)
            {
                entry.Price = Convert.ToDouble(dr["UnitPrice"]);
            }
            if (dr["PriceTotal"] != DBNull.Value)
            {
                entry.Total = Convert.ToDouble(dr["PriceTotal"]);
            }
            if (dr["Discount"] != DBNull.Value)
            {
                entry.Discount = decimal.Parse(dr["Discount"] == null ? "0" : dr["Discount"].ToString());
            }
            if (dr["BusinessExpenses"] != DBNull.Value)
            {
                entry.BusinessExpenses = decimal.Parse(dr["BusinessExpenses"] == null ? "0" : dr["BusinessExpenses"].ToString());
            }
            return entry;
        }

        public static bool Insert(MySales sales)
        {
            // The sale itself serves as the filter, so the candidates are sales with the same
            // address when one is set, a name containing this name, and the same ID when one is
            // set; the insert is refused only if one of them has exactly the same name. Example:
            // an existing sale A at address X blocks a new A at X but not a new A at Y.
            if (GetList(sales).Exists(o => o.Name == sales.Name)) return false;

            sales.TimeCrea = DateTime.Now;
            // PriceInventory, CaculatedProfit and CaculatedProfitTotal are not in this insert, so
            // they stay NULL after it.
            string ins = "insert into Sales(TimeSales,Name,SalesAddress,Discount,BusinessExpenses,UnitPrice,PriceTotal,TimeCrea) values(@time_sales,@name,@sales_addr,@discount,@business_expenses,@unit_price,@price_total,@time_crea);";
            var row = DBHelper.helper.ExecuteNonQuery
                (ins,
                new SQLiteParameter("@name", sales.Name),
                new SQLiteParameter("@sales_addr", sales.SalesAddress),
                new SQLiteParameter("@discount", sales.Discount),
                new SQLiteParameter("@business_expenses", sales.BusinessExpenses),
                new SQLiteParameter("@unit_price", sales.Price),
                new SQLiteParameter("@price_total", sales.Total),
                new SQLiteParameter("@time_sales", sales.Date),
                new SQLiteParameter("@time_crea", sales.TimeCrea));
                if (row > 0)
            {
                return true;
            }
            return false;
        }
        public static bool Update(MySales sales)
        {
            // TimeCrea keeps its stored value; an ID with no row returns false.
            string upt = "update Sales set TimeSales = @time_sales,Name = @name,SalesAddress = @sales_addr,Discount = @discount,BusinessExpenses = @business_expenses,UnitPrice = @unit_price,PriceTotal = @price_total where ID = @ID;";
            var row = DBHelper.helper.ExecuteNonQuery
                (upt,
                new SQLiteParameter("@name", sales.Name),
                new SQLiteParameter("@sales_addr", sales.SalesAddress),
                new SQLiteParameter("@discount", sales.Discount),
                new SQLiteParameter("@business_expenses", sales.BusinessExpenses),
                new SQLiteParameter("@unit_price", sales.Price),
                new SQLiteParameter("@price_total", sales.Total),
                new SQLiteParameter("@time_sales", sales.Date),
                new SQLiteParameter("@ID", sales.ID));
            return row > 0;
        }
        public static bool Delete(MySales sales)
        {
            // Collects the goods IDs from the inventory rows linked to this sale; a goods ID on
            // several rows is processed more than once, and the later passes delete nothing new.
            var inventoryList = InventoryProvider.GetList(new MyInventory() { SalesID = sales.ID });
            var goodidList = (from one in inventoryList select one.GoodsID).ToList();
            foreach (var goodid in goodidList)
            {
                // Each goods ID gets its own transaction of the three scripts, with @ID bound to
                // the sale ID; the final delete of the Sales row runs on its own afterwards.
                DBHelper.helper.ExecuteTransaction(GetSQLForUpdateSalesInventory(goodid),
                    new SQLiteParameter("@GoodId", goodid),
                    new SQLiteParameter("@ID", sales.ID)
                       );
            }
            string del = "delete from Sales where ID = @ID";
            var row = DBHelper.helper.ExecuteNonQuery(del, new SQLiteParameter("@ID", sales.ID));
            return row != 0;
        }
        private static List<string> GetSQLForUpdateSalesInventory(string goodId)
        {
            List<string> sqllist = new List<string>();
            // Sets the goods' UnitPrice to the quantity-weighted average price of its inventory
            // rows outside this sale. Example: remaining rows 10 × 2 and 16 × 1 give (20 + 16) / 3
            // = 12. With no remaining rows, both sums are NULL and UnitPrice becomes NULL.
            sqllist.Add(@"update Goods set UnitPrice =
			(select sum(Price * Number) from Inventory where GoodsID = @GoodId and ID not in ( select Inventory.ID from Inventory,Sales where Inventory.SalesID = Sales.ID and Sales.ID = @ID ) )/
			(select sum(Number)from Inventory where GoodsID = @GoodId and ID not in ( select Inventory.ID from Inventory,Sales where Inventory.SalesID = Sales.ID and Sales.ID = @ID ) )
			where Goods.ID = @GoodId;");
            // Sets Num to the total Number of the goods' inventory rows outside this sale, or 0
            // when none remain, since sum over no rows is NULL.
            sqllist.Add(@"update Goods set Num =(select 
		case when sum(Number) is not null then  sum(Number)
		else 0
		end
		 from Inventory where GoodsID = @GoodId and ID not in (
		select Inventory.ID from Inventory,Sales where Inventory.SalesID = Sales.ID and Sales.ID = @ID )
		)where Goods.ID = @GoodId;");
            // Removes this sale's rows for the goods; both updates already exclude those rows, so
            // their results do not depend on this delete running last.
            sqllist.Add("DELETE FROM Inventory WHERE Inventory.GoodsID = @GoodId and Inventory.SalesID = @ID;");

            return sqllist;
        }
    }
}
