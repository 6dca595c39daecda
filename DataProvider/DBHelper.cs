/*
 * Holds one shared SQLite connection to a database file in the program directory, opened on the
 * first read of helper. The setter lets callers swap in another connection. Open runs the creation
 * scripts only when the file was absent.
 */
using System;
using System.IO;

namespace DataProvider
{
    /// <summary>
    /// 共用的数据库连接：程序目录下的数据库文件，新文件时建库
    /// </summary>
    public class DBHelper
    {
        public static readonly string DbPath = Path.Combine(AppContext.BaseDirectory, "e_commerce.db");

        private static SQLiteHelper _helper;
        public static SQLiteHelper helper
        {
            get { return _helper ?? (_helper = Open(DbPath)); }
            set { _helper = value; }
        }

        /// <summary>
        /// 打开数据库文件（不加密），文件不存在时建立配置库和书库
        /// </summary>
        public static SQLiteHelper Open(string dbPath)
        {
            // Checked before opening, so the scripts run only for a path that had no file at that
            // moment.
            bool isNew = !File.Exists(dbPath);
            var sqlite = new SQLiteHelper(dbPath, null);
            if (isNew)
            {
                sqlite.ExecuteNonQuery(SQLScript.ConfigDatabaseCreate);
                sqlite.ExecuteNonQuery(SQLScript.CreateAndInitBookDatabase);
            }
            return sqlite;
        }
    }
}
