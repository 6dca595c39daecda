/*
 * Reads and writes the Stock table in the same way as SalesProvider: a filter object becomes a
 * where fragment and parameters, the private GetList runs it, and GetEntryFromRow converts each
 * row. Insert stamps TimeCrea, and Update rewrites date, name and address. Delete runs the same
 * per-goods recalculation scripts as SalesProvider.Delete before removing the stock row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Entity;
using System.Data.SQLite;
using System.Data;

namespace DataProvider
{
    /// <summary>
    /// Operate Stock in Sqlite Database（暂时没有用处）
    /// </summary>
    public class StockProvider
    {
        public static int GetCount()
        {
          // count(*) returns exactly one row, so the conversion always receives a number.
          return Convert.ToInt32(DBHelper.helper.ExecuteScalar("select count(*) from Stock"));
        }
        public static MyStock GetOne(MyStock filter)
        {
            // Asks for at most one row and returns null when none matches.
            List<MyStock> list = GetList(filter, 1);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public static List<MyStock> GetList(MyStock filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MyStock> entrys = GetList(where, paras, count);
            return entrys;
        }
        /// <summary>
        /// Filter variant that ignores Address, matches Name as a substring and matches ID exactly.
        /// </summary>
        public static List<MyStock> GetList(MyStockFilter filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MyStock> entrys = GetList(where, paras, count);
            return entrys;
        }

        private static List<MyStock> GetList(string where, List<SQLiteParameter> paras, int count)
        {
            // Each fragment starts with and, so where 1=1 comes first; a count of 0 or less
            // becomes LIMIT -1, meaning no limit in SQLite, while a count of 20 gives limit 20.
            string sql = "select * from Stock " + (!string.IsNullOrEmpty(where) ? "where 1=1" + where : "") + " limit " + (count > 0 ? count : -1);
            List<MyStock> entrys = new List<MyStock>();
            var dataTable = DBHelper.helper.ExecuteDataTable(sql, paras.ToArray());
            foreach (DataRow dataRow in dataTable.Rows)
            {
                MyStock entry = GetEntryFromRow(dataRow);
                entrys.Add(entry);
            }
            return entrys;
        }
        private static void ApplyFilter(MyStock filter, out string where, out List<SQLiteParameter> paras)
        {
            where = "";
            paras = new List<SQLiteParameter>();
            if (filter != null)
            {
                // Address and ID are exact matches and Name a substring LIKE match; an empty field
                // adds nothing, and a null filter returns every row.
                if (!String.IsNullOrEmpty(filter.Address))
                {
                    where += " and Address = @Address";
                    paras.Add(new SQLiteParameter("@Address", filter.Address));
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
        private static void ApplyFilter(MyStockFilter filter, out string where, out List<SQLiteParameter> paras)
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

                //key索引
                if (!String.IsNullOrEmpty(filter.ID))
                {
                    where += " and ID = @ID";
                    paras.Add(new SQLiteParameter("@ID", filter.ID));
                }
            }
        }

        internal static MyStock GetEntryFromRow(DataRow dr)
        {
            MyStock entry = new MyStock();
            // Each column is checked for DBNull first; TimeStock maps to Date and is parsed from
            // its string form with DateTime.Parse.
            if (dr["ID"] != DBNull.Value)
            {
                entry.ID = dr["ID"].ToString();
            }
            if (dr["TimeStock"] != DBNull.Value)
            {
                entry.Date = DateTime.Parse(dr["TimeStock"].ToString());
            }
            if (dr["TimeCrea"] != DBNull.Value)
            {
                entry.TimeCrea = DateTime.Parse(dr["TimeCrea"].ToString());
            }
            if (dr["Name"] != DBNull.Value)
            {
                entry.Name = dr["Name"].ToString();
            }
            if (dr["Address"] != DBNull.Value)
            {
                entry.Address = dr["Address"].ToString();
            }

            return entry;
        }

        public static bool Insert(MyStock stock)
        {
            // TimeCrea is set on the passed object as well as stored, so the caller sees the
            // stamp.
            stock.TimeCrea = DateTime.Now;
            // ID is not inserted; SQLite assigns the integer key.
            string ins = "insert into Stock(TimeStock,Name,Address,TimeCrea) values(@time_stock,@name,@addr,@time_crea);";
            var row = DBHelper.helper.ExecuteNonQuery
                (ins,
                new SQLiteParameter("@name", stock.Name),
                new SQLiteParameter("@addr", stock.Address),
                new SQLiteParameter("@time_stock", stock.Date),
                new SQLiteParameter("@time_crea", stock.TimeCrea));
            return row > 0;
        }
        public static bool Update(MyStock stock)
        {
            // TimeCrea keeps its stored value; an ID with no row changes nothing and returns
            // false.
            string upt = "update Stock set TimeStock = @time_stock,Name = @name,Address = @addr where ID = @ID;";
            var row = DBHelper.helper.ExecuteNonQuery
                (upt,
                new SQLiteParameter("@name", stock.Name),
                new SQLiteParameter("@addr", stock.Address),
                new SQLiteParameter("@time_stock", stock.Date),
                new SQLiteParameter("@ID", stock.ID));
            return row > 0;
        }
        public static bool Delete(MyStock stock)
        {
            // Passes the stock ID as the SalesID filter to InventoryProvider, then runs the three
            // scripts once per goods ID, each in its own transaction, with @ID bound to the stock
            // ID.
            var inventoryList = InventoryProvider.GetList(new MyInventory() { SalesID = stock.ID });
            var goodidList = (from one in inventoryList select one.GoodsID).ToList();
            foreach (var goodid in goodidList)
            {
                DBHelper.helper.ExecuteTransaction(GetSQLForUpdateStockInventory(goodid),
                    new SQLiteParameter("@GoodId", goodid),
                    new SQLiteParameter("@ID", stock.ID)
                       );
            }

            string del = "delete from Stock where ID = @ID";
            var row = DBHelper.helper.ExecuteNonQuery(del, new SQLiteParameter("@ID", stock.ID));
            // Returns true only when the Stock row itself was deleted.
            return row > 0;
        }
        /// <summary>
        /// Same three statements as GetSQLForUpdateSalesInventory: recompute UnitPrice as a
        /// weighted average and Num as a total over inventory rows outside the sale with the given
        /// ID, then delete that sale's rows for the goods.
        /// </summary>
        private static List<string> GetSQLForUpdateStockInventory(string goodId)
        {
            List<string> sqllist = new List<string>();
            sqllist.Add(@"update Goods set UnitPrice =
			(select sum(Price * Number) from Inventory where GoodsID = @GoodId and ID not in ( select Inventory.ID from Inventory,Sales where Inventory.SalesID = Sales.ID and Sales.ID = @ID ) )/
			(select sum(Number)from Inventory where GoodsID = @GoodId and ID not in ( select Inventory.ID from Inventory,Sales where Inventory.SalesID = Sales.ID and Sales.ID = @ID ) )
			where Goods.ID = @GoodId;");
            sqllist.Add(@"update Goods set Num =(select 
		case when sum(Number) is not null then  sum(Number)
		else 0
		end
		 from Inventory where GoodsID = @GoodId and ID not in (
		select Inventory.ID from Inventory,Sales where Inventory.SalesID = Sales.ID and Sales.ID = @ID )
		)where Goods.ID = @GoodId;");
            sqllist.Add("DELETE FROM Inventory WHERE Inventory.GoodsID = @GoodId and Inventory.SalesID = @ID;");

            return sqllist;
        }
    }
}
