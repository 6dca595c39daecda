/*
 * Reads and writes rows of the Config key/value table that SQLScript creates and seeds, one
 * statement per call.
 */
using Entity;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Linq;

namespace DataProvider
{
    public class ConfigProvider
    {
        /// <summary>
        /// 获得当前数据库版本
        /// </summary>
        public static string DbVersion
        {
            get
            {
                // Rows[0] is indexed directly, so a missing DBVersion row throws; the Config table
                // holds at most one row per key because its Key column replaces on conflict.
                DataTable dt = DBHelper.helper.ExecuteDataTable("select * from Config where Key='DBVersion' ");
                return dt.Rows[0]["Value"].ToString();
            }
        }


        /// <summary>
        /// 获得配置的值
        /// </summary>
        private static string GetValue(string key)
        {
            string sel = "select Value from Config where Key = @Key";
            var result = DBHelper.helper.ExecuteScalar(sel, new SQLiteParameter("@Key", key));
            // ExecuteScalar yields null when no row has the key.
            if (result == null)
            {
                return null;
            }
            else
            {
                return result.ToString();
            }
        }

        /// <summary>
        /// 设置配置的值
        /// </summary>
        private static bool SetValue(string key, string value)
        {
            string upt = "update Config set Value = @Value where Key = @Key";
            // Only updates an existing key; a missing key changes no rows and the method returns
            // false instead of inserting.
            var result = DBHelper.helper.ExecuteNonQuery(upt, new SQLiteParameter("@Key", key), new SQLiteParameter("Value", value));
            return result > 0;
        }

    }
}
