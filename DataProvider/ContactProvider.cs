/*
 * Reads and writes the Contact table with the same filter-to-SQL pattern as the category
 * providers, and builds contact IDs on insert. Insert derives a two-digit prefix followed by 01
 * from the largest existing four- or eight-character ID and stamps TimeCrea. Update stamps
 * TimeModi. Each write is a single statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using System.Data.SQLite;
using System.Data;

namespace DataProvider
{
    public class ContactProvider
    {
        public static MyContact GetOne(MyContact filter)
        {
            List<MyContact> list = GetList(filter, 1);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public static List<MyContact> GetList(MyContact filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MyContact> entrys = GetList(where, paras, count);
            return entrys;
        }

        private static List<MyContact> GetList(string where, List<SQLiteParameter> paras, int count)
        {
            // A count of 0 or less becomes LIMIT -1, which SQLite reads as no limit.
            string sql = "select * from Contact " + ((!string.IsNullOrEmpty(where)) ? " where 1=1 " + where : "") + " LIMIT " + (count > 0 ? count : -1).ToString();
            List<MyContact> entrys = new List<MyContact>();
            var dataTable = DBHelper.helper.ExecuteDataTable(sql, paras.ToArray());
            foreach (DataRow dataRow in dataTable.Rows)
            {
                MyContact entry = GetEntryFromRow(dataRow);
                entrys.Add(entry);
            }
            return entrys;
        }

        private static void ApplyFilter(MyContact filter, out string where, out List<SQLiteParameter> paras)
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

        internal static MyContact GetEntryFromRow(DataRow dr)
        {
            MyContact entry = new  MyContact();
            // ID, CateID, Name and Code use ToString, so DBNull becomes an empty string; only the
            // two time columns are checked for DBNull.
            entry.ID = dr["ID"].ToString();
            entry.CateID = dr["CateID"].ToString();
            entry.Name = dr["Name"].ToString();
            entry.Code = dr["Code"].ToString();
            if (dr["TimeModi"] != DBNull.Value)
            {
                entry.TimeModi = Convert.ToDateTime(dr["TimeModi"]);
            }
            if (dr["TimeCrea"] != DBNull.Value)
            {
                entry.TimeCrea = Convert.ToDateTime(dr["TimeCrea"]);
            }
            return entry;
        }

        public static bool Insert(MyContact entry)
        {
            // MAX on this text column compares strings, so it returns the lexically greatest ID
            // among those four or eight characters long, or NULL when there is none.
            var _id = DBHelper.helper.ExecuteScalar(
                "SELECT MAX(ID) FROM Contact WHERE LENGTH(ID) = 4 or LENGTH(ID) = 8"
            );
            string id;
            entry.TimeCrea = DateTime.Now;
            // With no such ID yet, the entry always gets 0101, replacing any ID it carried.
            if (_id == null || _id == DBNull.Value)
            {
                id = "01";
                entry.ID = "0101";
            }
            else
            {
                if (String.IsNullOrEmpty(entry.ID))
                {
                    // An entry without an ID takes the first two characters of the maximum plus
                    // one, padded to two digits, followed by 01. Example: maximum 0701 gives
                    // prefix 08 and ID 0801, and prefix 99 gives 100 and ID 10001. An entry that
                    // already has an ID keeps it.
                    id = (int.Parse(_id.ToString().Substring(0,2)) + 1).ToString().PadLeft(2, '0');
                    entry.ID = id + "01";
                }
            }

            string ins = "insert into Contact(ID,Name,TimeCrea,CateID,Code) values(@id,@name,@timecrea,@cateid,@code);";
            var row = DBHelper.helper.ExecuteNonQuery
                (ins,
                new SQLiteParameter("@id", entry.ID),
                new SQLiteParameter("@name", entry.Name),
                new SQLiteParameter("@timecrea", entry.TimeCrea),
                new SQLiteParameter("@cateid", entry.CateID),
                new SQLiteParameter("@code", entry.Code));
            return row > 0;
        }

        public static bool Update(MyContact entry)
        {
            // TimeModi is set on the passed entry before the update, so the caller's object shows
            // the new time even when no row changes.
            entry.TimeModi = DateTime.Now;
            // Opens the shared connection only if it is not already open.
            DBHelper.helper.Open();
            Console.WriteLine(entry.Name + ":" + entry.TimeModi);
            // ID and TimeCrea are not rewritten; an ID with no row changes nothing and returns
            // false.
            string upt = "update Contact set Name = @name,CateID = @cateid,Code = @code,TimeModi = @timemodi where ID = @ID ;";
            var rw = DBHelper.helper.ExecuteNonQuery
                (upt,
                new SQLiteParameter("@name", entry.Name),
                new SQLiteParameter("@cateid", entry.CateID),
                new SQLiteParameter("@code", entry.Code),
                new SQLiteParameter("@timemodi", entry.TimeModi),
                new SQLiteParameter("@ID", entry.ID));
            Console.WriteLine("Update:"+rw);
            return rw > 0;
        }

        public static bool Delete(MyContact entry)
        {
            string del = "delete from Contact where ID = @ID";
            var row = DBHelper.helper.ExecuteNonQuery(del, new SQLiteParameter("@ID", entry.ID));
            return row > 0;
        }
    }
}
