/*
 * Maps contact categories onto the Category table, the same table GoodsCateProvider uses, so both
 * providers see and change the same rows. Lookups go through ApplyFilter, which turns a filter
 * object into SQL conditions and parameters, then the private GetList, which runs them and
 * converts each row with GetEntryFromRow. Update falls back to Insert when the ID is empty or has
 * no row.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace DataProvider
{
    public class ContactCateProvider
    {
        public static MyContactCate GetOne(MyContactCate filter)
        {
            // Limits the query to one row and returns null when nothing matches.
            List<MyContactCate> list = GetList(filter, 1);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        public static List<MyContactCate> GetList(MyContactCate filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MyContactCate> entrys = GetList(where, paras, count);
            return entrys;
        }
        private static void ApplyFilter(MyContactCate filter, out string where, out List<SQLiteParameter> paras)
        {
            where = "";
            paras = new List<SQLiteParameter>();
            if (filter != null)
            {
                // Name matches as a substring through LIKE %name%, so % or _ inside the name act
                // as wildcards; ID must match exactly. A null filter or empty fields add no
                // conditions.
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
        private static List<MyContactCate> GetList(string where, List<SQLiteParameter> paras, int count)
        {
            // where 1=1 lets each condition start with and. SQLite reads LIMIT -1 as no limit, so
            // a count of 0 or below returns all rows, while a count of 5 gives LIMIT 5.
            string sql = "select * from Category " + ((!string.IsNullOrEmpty(where)) ? " where 1=1 " + where : "") + " LIMIT " + (count > 0 ? count : -1).ToString();
            List<MyContactCate> entrys = new List<MyContactCate>();

            var dataTable = DBHelper.helper.ExecuteDataTable(sql, paras.ToArray());
            foreach (DataRow dataRow in dataTable.Rows)
            {
                MyContactCate entry = GetEntryFromRow(dataRow);
                entrys.Add(entry);
            }
            return entrys;
        }

        internal static MyContactCate GetEntryFromRow(DataRow dr)
        {
            MyContactCate entry = new MyContactCate();
            // A DBNull column leaves the entity property at its default.
            if (dr["ID"] != DBNull.Value)
            {
                entry.ID = dr["ID"].ToString();
            }
            if (dr["Name"] != DBNull.Value)
            {
                entry.Name = dr["Name"].ToString();
            }
            return entry;
        }

        public static bool Insert(MyContactCate entry)
        {
            // Only Name is inserted; SQLite assigns the integer ID, so any ID on the entry is
            // ignored.
            string ins = "insert into Category(Name) values(@name);";
            var row = DBHelper.helper.ExecuteNonQuery(ins, new SQLiteParameter("@name", entry.Name));
            return row > 0;
        }
        public static bool Update(MyContactCate entry)
        {
            // Acts as an upsert: an entry whose ID is empty or has no row is inserted as new and
            // gets a fresh ID rather than the one it carried.
            if (string.IsNullOrEmpty(entry.ID) || GetOne(new MyContactCate() { ID = entry.ID }) == null)
            {
                return Insert(entry);
            }
            string upt = "update Category set Name = @Name where ID=@ID ;";
            var row = DBHelper.helper.ExecuteNonQuery(upt, new SQLiteParameter("@Name", entry.Name), new SQLiteParameter("@ID", entry.ID));
            return row > 0;
        }
        public static bool Delete(MyContactCate entry)
        {
            string del = "delete from Category where ID = @ID";
            var row = DBHelper.helper.ExecuteNonQuery(del, new SQLiteParameter("@ID", entry.ID));
            return row > 0;
        }
    }
}
