/*
 * Reads goods-movement rows from the Inventory table. The public GetList turns an optional filter
 * into a where fragment and parameters. The private overload runs the query on the shared DBHelper
 * connection and maps each row to an entity.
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
    /// Operate Inventory in Sqlite Database
    /// </summary>
    public class InventoryProvider
    {
        public static List<MyInventory> GetList(MyInventory filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MyInventory> entrys = GetList(where, paras, count);
            return entrys;
        }

        /// <summary>
        /// A null filter or empty SalesID leaves where empty, so every row is returned. Each
        /// fragment starts with " and" to follow the "1=1" prefix.
        /// </summary>
        private static void ApplyFilter(MyInventory filter, out string where, out List<SQLiteParameter> paras)
        {
            where = "";
            paras = new List<SQLiteParameter>();
            if (filter != null)
            {
                if (!String.IsNullOrEmpty(filter.SalesID))
                {
                    where += " and SalesID = @SalesID";
                    paras.Add(new SQLiteParameter("@SalesID", filter.SalesID));
                }
            }
        }

        private static List<MyInventory> GetList(string where, List<SQLiteParameter> paras, int count)
        {
            // A count of zero or less becomes "limit -1", which SQLite treats as no limit. For
            // example, count 5 with a SalesID gives "...where 1=1 and SalesID = @SalesID limit 5".
            string sql = "select * from Inventory " + (!string.IsNullOrEmpty(where) ? "where 1=1" + where : "") + " limit " + (count > 0 ? count : -1);
            List<MyInventory> entrys = new List<MyInventory>();
            var dataTable = DBHelper.helper.ExecuteDataTable(sql, paras.ToArray());
            foreach (DataRow dataRow in dataTable.Rows)
            {
                MyInventory entry = GetEntryFromRow(dataRow);
                entrys.Add(entry);
            }
            return entrys;
        }

        /// <summary>
        /// Only SalesID and GoodsID are copied. A database null turns into an empty string through
        /// ToString.
        /// </summary>
        internal static MyInventory GetEntryFromRow(DataRow dr)
        {
            MyInventory entry = new MyInventory();
            entry.SalesID = dr["SalesID"].ToString();
            entry.GoodsID = dr["GoodsID"].ToString();
            return entry;
        }
    }
}
