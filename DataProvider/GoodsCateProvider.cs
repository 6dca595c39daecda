/*
 * Maps goods categories onto the Category table, which ContactCateProvider also reads and writes.
 * Lookups run ApplyFilter, then the private GetList, then GetEntryFromRow. Insert, update and
 * delete each run one statement and report success when at least one row changed.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace DataProvider
{
    public class GoodsCateProvider
    {
        public static MyGoodsCate GetOne(MyGoodsCate filter)
        {
            List<MyGoodsCate> list = GetList(filter, 1);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        public static List<MyGoodsCate> GetList(MyGoodsCate filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MyGoodsCate> entrys = GetList(where, paras, count);
            return entrys;
        }
        private static List<MyGoodsCate> GetList(string where, List<SQLiteParameter> paras, int count)
        {
            // where 1=1 lets each condition begin with and; a count of 0 or less becomes LIMIT -1,
            // which SQLite reads as no limit.
            string sql = "select * from Category " + ((!string.IsNullOrEmpty(where)) ? " where 1=1 " + where : "") + " limit " + (count > 0 ? count : -1).ToString();
            List<MyGoodsCate> entrys = new List<MyGoodsCate>();
            var dataTable = DBHelper.helper.ExecuteDataTable(sql, paras.ToArray());
            foreach (DataRow dataRow in dataTable.Rows)
            {
                MyGoodsCate entry = GetEntryFromRow(dataRow);
                entrys.Add(entry);
            }
            return entrys;
        }
        private static void ApplyFilter(MyGoodsCate filter, out string where, out List<SQLiteParameter> paras)
        {
            where = "";
            paras = new List<SQLiteParameter>();
            if (filter != null)
            {
                // Name is a substring LIKE match, while ID is compared exactly.
                if (!string.IsNullOrEmpty(filter.Name))
                {
                    where += " and Name like @Name";
                    paras.Add(new SQLiteParameter("@Name", string.Format("%{0}%", filter.Name)));
                }
                //key索引
                if (!string.IsNullOrEmpty(filter.ID))
                {
                    where += " and ID = @ID";
                    paras.Add(new SQLiteParameter("@ID", filter.ID));
                }
            }
        }
        internal static MyGoodsCate GetEntryFromRow(DataRow dr)
        {
            MyGoodsCate entry = new MyGoodsCate();
            // ToString turns DBNull into an empty string, so a NULL Name reads as empty.
            entry.ID = dr["ID"].ToString();
            entry.Name = dr["Name"].ToString();
            return entry;
        }
        public static bool Insert(MyGoodsCate entry)
        {
            // SQLite assigns the integer ID; the entry's ID is not used.
            string ins = "insert into Category(Name) values(@name);";
            var row = DBHelper.helper.ExecuteNonQuery
                (ins, new SQLiteParameter("@name", entry.Name));
            return row > 0;
        }
        public static bool Update(MyGoodsCate entry)
        {
            // Unlike ContactCateProvider.Update, this never falls back to an insert; an ID with no
            // row just returns false.
            string upt = "update Category set Name = @Name where ID = @ID ";
            var row = DBHelper.helper.ExecuteNonQuery
                (upt, new SQLiteParameter("@Name", entry.Name), new SQLiteParameter("@ID", entry.ID));
            return row > 0;
        }
        public static bool Delete(MyGoodsCate entry)
        {
            // The schema has Contact.CateID reference Category.ID with ON DELETE CASCADE; SQLite
            // applies that only while foreign key enforcement is on for the connection.
            string del = "delete from Category where ID = @ID";
            Console.WriteLine("del" + del);
            var row = DBHelper.helper.ExecuteNonQuery(del, new SQLiteParameter("@ID", entry.ID));
            return row > 0;
        }
    }
}
