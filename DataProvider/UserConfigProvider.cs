/*
 * Stores per-user settings as key/value rows in the UserConfigs table.
 */
using System.Linq;
using System.Data.SQLite;
namespace DataProvider
{
    public class UserConfigProvider
    {
        public static string GetValue(string key)
        {
            string sel = "select Value from UserConfigs where Key = @Key";
            var result = DBHelper.helper.ExecuteScalar(sel, new SQLiteParameter("@Key", key));
            // A missing key makes ExecuteScalar return null.
            if (result == null)
            {
                return null;
            }
            else
            {
                return result.ToString();
            }
        }
        public static bool SetValue(string key, string value)
        {
            // insert or replace makes this an upsert: Key is the primary key of UserConfigs, so an
            // existing row is replaced rather than duplicated.
            string ins = "insert or replace into UserConfigs(Key,Value) values(@Key,@Value);";
            var result = DBHelper.helper.ExecuteNonQuery(ins, new SQLiteParameter("@Key", key), new SQLiteParameter("Value", value));
            return result > 0;
        }
    }
}
