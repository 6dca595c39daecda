/*
 * Wraps one SQLite connection that is opened in the constructor and reused by every call. Each
 * public method takes the same lock, so commands from different threads run one at a time on that
 * connection. Each execute method writes the SQL and parameter values to the console, creates a
 * command bound to the connection and disposes it afterwards. ExecuteTransaction runs a list of
 * statements as one unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;

using Entity;

namespace DataProvider
{
    public class SQLiteHelper
    {
        /// <summary>
        /// Guards conn; Open, Close and every execute method lock on it.
        /// </summary>
        private object locker = new object();
        private SQLiteConnection conn;
        public SQLiteHelper(string dbPath, string dbPwd)
        {
            // The password goes into the connection string, and System.Data.SQLite uses it as the
            // database encryption key.
            var connStr = new SQLiteConnectionStringBuilder() { DataSource = dbPath, Password = dbPwd }.ToString();
            conn = new SQLiteConnection(connStr);
            Open();
        }
        public void Open()
        {
            lock (locker)
            {
                // Opening an already open SQLiteConnection throws, so the state is checked first.
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
            }
        }
        public void Close()
        {
            lock (locker)
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }
        public DataTable ExecuteDataTable(string cmdText, params SQLiteParameter[] prms)
        {
            lock (locker)
            {
                Console.WriteLine("DataTable cmdText:" + cmdText);
                if (prms != null)
                {
                    Console.WriteLine(" paras:");
                    for (int i = 0; i < prms.Length; i++)
                    {
                        Console.WriteLine(string.Format(" {0}：{1}", prms[i].ParameterName,prms[i].Value ));
                    }
                }
                // Only the command is disposed; the connection stays open for the next call.
                using (var cmd = new SQLiteCommand(cmdText, conn))
                {
                    cmd.Parameters.AddRange(prms);
                    using (var adapter = new SQLiteDataAdapter(cmd))
                    {
                        var dataTable = new DataTable();
                        // Fill runs the query and loads all rows, and the columns take the names
                        // the SQL produces, which is how callers index them.
                        adapter.Fill(dataTable);
                        return dataTable;
                    }
                }
            }
        }
        public int ExecuteNonQuery(string cmdText, params SQLiteParameter[] prms)
        {
            lock (locker)
            {
                Console.WriteLine("NonQuery cmdText:" + cmdText);
                if (prms != null)
                {
                    Console.WriteLine(" paras:");
                    for (int i = 0; i < prms.Length; i++)
                    {
                        Console.WriteLine(string.Format(" {0}：{1}", prms[i].ParameterName, prms[i].Value));
                    }
                }
                using (var cmd = new SQLiteCommand(cmdText, conn))
                {
                    cmd.Parameters.AddRange(prms);
                    // Returns the number of rows the statement changed.
                    return cmd.ExecuteNonQuery();
                }
            }
        }
        public object ExecuteScalar(string cmdText, params SQLiteParameter[] prms)
        {
            lock (locker)
            {
                Console.WriteLine("Scalar cmdText:" + cmdText);
                if (prms != null)
                {
                    Console.WriteLine(" paras:");
                    for (int i = 0; i < prms.Length; i++)
                    {
                        Console.WriteLine(string.Format(" {0}：{1}", prms[i].ParameterName, prms[i].Value));
                    }
                }
                using (var cmd = new SQLiteCommand(cmdText, conn))
                {
                    cmd.Parameters.AddRange(prms);
                    // Returns the first column of the first row, or null when the query yields no
                    // rows; a SQL NULL comes back as DBNull.
                    return cmd.ExecuteScalar();
                }
            }
        }
        public int ExecuteTransaction(List<string> cmdTextList, params SQLiteParameter[] prms)
        {
            lock (locker)
            {

                int rows = 0;
                Console.WriteLine("Transaction cmdText:" + string.Join("", cmdTextList));
                // SQLite transactions are per connection, so every command created on conn below
                // runs inside this one.
                using (SQLiteTransaction tran = conn.BeginTransaction())
                {
                    try
                    {
                        for (int i = 0; i < cmdTextList.Count; i++)
                        {
                            var cmdText = cmdTextList[i];
                            if (prms != null)
                            {
                                Console.WriteLine(" paras:");
                                for (int j = 0; j < prms.Length; j++)
                                {
                                    Console.WriteLine(string.Format(" {0}：{1}", prms[j].ParameterName, prms[j].Value)); 
                                }
                            }
                            using (var cmd = new SQLiteCommand(cmdText, conn))
                            {
                                // Attaches only parameters whose name occurs in the statement
                                // text, so one parameter set can serve statements that use
                                // different subsets. The test is a plain substring check, so a
                                // name that is a prefix of another, such as @ID inside @IDX, would
                                // also attach.
                                foreach (var item in prms)
                                {
                                    if (cmdText.Contains(item.ParameterName))
                                    {
                                        cmd.Parameters.Add(item);
                                    }
                                }
                                // Sums the affected rows across all statements.
                                rows += cmd.ExecuteNonQuery();
                            }
                        }
                        tran.Commit();
                    }
                    catch (Exception)
                    {
                        // Any failure undoes every statement in the list, and the exception is
                        // rethrown to the caller.
                        tran.Rollback();
                        throw;
                    }
                }
                return rows;
            }
        }
    }
}
