/*
 * Reads goods through the GoodsView view, which adds each goods' contact and category names, and
 * writes to the Goods table. Three public GetList overloads and SearchInventoryLow each build a
 * where fragment and parameters, then share the private GetList and GetEntryFromRow. Insert
 * derives an ID from the largest eight-character prefix plus the contact ID, while Update and
 * Delete address rows by ID.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Linq;

namespace DataProvider
{
    /// <summary>
    /// Operate Goods in Sqlite Database
    /// </summary>
    public class GoodsProvider
    {
        public static int GetCount()
        {
           // count(*) always returns one row, so the conversion receives a number even for an
           // empty table.
           return Convert.ToInt32(DBHelper.helper.ExecuteScalar("select count(*) from Goods"));
        }
        public static MyGoods GetOne(MyGoods filter)
        {
            List<MyGoods> list = GetList(filter, 1);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        public static List<MyGoods> GetList(string keyword, int count = 0)
        {
            // A null or empty keyword becomes %%, which matches every row whose Name is not NULL.
            var where = " and Name like @keyword";
            List<SQLiteParameter> paras =  new List<SQLiteParameter>(){
                new SQLiteParameter("@keyword",string.Format("%{0}%",keyword))
            };
            List<MyGoods> entrys = GetList(where, paras, count);
            return entrys;
        }
        public static List<MyGoods> GetList(MyGoods filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MyGoods> entrys = GetList(where, paras, count);
            return entrys;
        }
        public static List<MyGoods> GetList(MyGoodsFilter filter, int count = 0)
        {
            string where;
            List<SQLiteParameter> paras;
            ApplyFilter(filter, out where, out paras);
            List<MyGoods> entrys = GetList(where, paras, count);
            return entrys;
        }
        private static void ApplyFilter(MyGoods filter, out string where, out List<SQLiteParameter> paras)
        {
            where = "";
            paras = new List<SQLiteParameter>();
            if (filter != null)
            {
                // Contact name, category name and ID must match exactly; only Name is a substring
                // match. ContactName and CategoryName exist in GoodsView, not in the Goods table.
                if (!String.IsNullOrEmpty(filter.Contact))
                {
                    where += " and ContactName = @ContactName";
                    paras.Add(new SQLiteParameter("@ContactName", filter.Contact));
                }
                if (!String.IsNullOrEmpty(filter.Name))
                {
                    where += " and Name like @Name";
                    paras.Add(new SQLiteParameter("@Name", string.Format("%{0}%", filter.Name)));
                }

                if (!String.IsNullOrEmpty(filter.CategoryName))
                {
                    where += " and CategoryName = @CategoryName";
                    paras.Add(new SQLiteParameter("@CategoryName", filter.CategoryName));
                }

                //key索引
                if (!String.IsNullOrEmpty(filter.ID))
                {
                    where += " and ID = @ID";
                    paras.Add(new SQLiteParameter("@ID", filter.ID));
                }
            }
        }
        private static void ApplyFilter(MyGoodsFilter filter, out string where, out List<SQLiteParameter> paras)
        {
            where = "";
            paras = new List<SQLiteParameter>();

            if (filter != null)
            {
                // Search variant: every field, ID included, is a substring LIKE match, so an ID of
                // 0101 finds any ID containing 0101.
                if (!String.IsNullOrEmpty(filter.Contact))
                {
                    where += " and ContactName like @ContactName";
                    paras.Add(new SQLiteParameter("@ContactName", string.Format("%{0}%",filter.Contact)));
                }

                if (!String.IsNullOrEmpty(filter.Name))
                {
                    where += " and Name like @Name";
                    paras.Add(new SQLiteParameter("@Name", string.Format("%{0}%", filter.Name)));
                }

                if (!String.IsNullOrEmpty(filter.CategoryName))
                {
                    where += " and CategoryName like @CategoryName";
                    paras.Add(new SQLiteParameter("@CategoryName", string.Format("%{0}%", filter.CategoryName)));
                }

                //key索引
                if (!String.IsNullOrEmpty(filter.ID))
                {
                    where += " and ID like @ID";
                    paras.Add(new SQLiteParameter("@ID", string.Format("%{0}%", filter.ID)));
                }
            }
        }


        /// <summary>
        /// 搜索低库存货品
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public static List<MyGoods> SearchInventoryLow(int count = 0)
        {
            // Rows whose LowerLimit is NULL never match, since a comparison with NULL is not true.
            string where = " and Num < LowerLimit";
            List<SQLiteParameter> paras = new List<SQLiteParameter>();
            List<MyGoods> entrys = GetList(where, paras, count);
            return entrys;
        }



        private static List<MyGoods> GetList(string where, List<SQLiteParameter> paras, int count)
        {
            // where 1=1 lets each fragment start with and; a count of 0 or less becomes LIMIT -1,
            // meaning no limit in SQLite.
            string sql = "select * from GoodsView " +
                ((!string.IsNullOrEmpty(where)) ? " where 1=1 " + where : "")
                 + " limit " + (count > 0 ? count : -1).ToString();
            Console.WriteLine(sql);
            List<MyGoods> entrys = new List<MyGoods>();
            var dataTable = DBHelper.helper.ExecuteDataTable(sql, paras.ToArray());
            foreach (DataRow dataRow in dataTable.Rows)
            {
                MyGoods entry = GetEntryFromRow(dataRow);
                entrys.Add(entry);
            }
            return entrys;
        }

        internal static MyGoods GetEntryFromRow(DataRow dr)
        {
            MyGoods entry = new MyGoods();
            // ID, CategoryID, ContactID, Name and Code turn DBNull into empty strings through
            // ToString; TimeModi is the only column checked for DBNull before conversion.
            entry.ID = dr["ID"].ToString();
            entry.CategoryID = dr["CategoryID"].ToString();
            entry.ContactID = dr["ContactID"].ToString();
            entry.TimeCrea = Convert.ToDateTime(dr["TimeCrea"]);
            if (dr["TimeModi"] != DBNull.Value)
            {
                entry.TimeModi = Convert.ToDateTime(dr["TimeModi"]);
            }
            entry.Name = dr["Name"].ToString();
            entry.Price = Convert.ToDouble(dr["Price"]);
            //数量要转成有符号的，一旦接近0，他就会振荡。
            entry.Inventory = Convert.ToInt32(dr["Num"]);
            entry.Code = dr["Code"].ToString();
            entry.InventoryMin = Convert.ToInt32(dr["LowerLimit"]);
            return entry;
        }

        public static bool Insert(MyGoods entry)
        {
            // Takes the greatest first eight characters of any ID, compared as text.
            var _id = DBHelper.helper.ExecuteScalar("SELECT MAX(SUBSTR(ID, 1, 8)) FROM Goods");
            string id;
            entry.TimeCrea = DateTime.Now;
            // An empty table always yields 01010101 with no contact suffix, replacing any ID on
            // the entry.
            if (_id == null || _id == DBNull.Value)
            {
                id = "01010101";
                entry.ID = "01010101";
            }
            else
            {
                if (entry.ContactID != null)
                {
                    // With a contact, the prefix is parsed, incremented and padded back to eight
                    // digits, then the contact ID is appended. Example: maximum prefix 01010105
                    // and ContactID 0201 give 010101060201. entry.ID briefly holds the maximum
                    // before it is replaced. Without a contact, the entry keeps the ID it carried.
                    id = (int.Parse((entry.ID = _id.ToString()).Substring(0, 8)) + 1).ToString().PadLeft(8, '0');
                    entry.ID = id + entry.ContactID;
                }

            }

            // UnitPrice is not written here; SalesProvider.Delete is what recalculates it.
            string ins = "insert into Goods(ID,ContactID,CategoryID,Code,Name,Price,Num,TimeCrea,LowerLimit) values(@id,@contactid,@categoryid,@code,@name,@price,@Num,@timecrea,@LowerLimit);";
            var row = DBHelper.helper.ExecuteNonQuery
                (ins,
                new SQLiteParameter("@id", entry.ID),
                new SQLiteParameter("@contactid", entry.ContactID),
                new SQLiteParameter("@categoryid", entry.CategoryID),
                new SQLiteParameter("@code", entry.Code),
                new SQLiteParameter("@name", entry.Name),
                new SQLiteParameter("@price", entry.Price),
                new SQLiteParameter("@Num", entry.Inventory),
                new SQLiteParameter("@timecrea", entry.TimeCrea),
                new SQLiteParameter("@LowerLimit", entry.InventoryMin));
            return row > 0;
        }
        public static bool Update(MyGoods entry)
        {
            entry.TimeModi = DateTime.Now;

            Console.WriteLine("Name", entry.Name);
            // Rewrites every column except ID, TimeCrea and UnitPrice; an ID with no row returns
            // false.
            string upt = "update Goods set  ContactID = @contactid,CategoryID = @categoryid,Code = @code,Name = @name,Price = @price,Num = @Num,TimeModi = @timemodi,LowerLimit = @LowerLimit where ID = @ID;";
            var rw = DBHelper.helper.ExecuteNonQuery
                (upt,
                new SQLiteParameter("@contactid", entry.ContactID),
                new SQLiteParameter("@categoryid", entry.CategoryID),
                new SQLiteParameter("@code", entry.Code),
                new SQLiteParameter("@name", entry.Name),
                new SQLiteParameter("@price", entry.Price),
                new SQLiteParameter("@Num", entry.Inventory),
                new SQLiteParameter("@timemodi", entry.TimeModi),
                new SQLiteParameter("@ID", entry.ID),
                new SQLiteParameter("@LowerLimit", entry.InventoryMin));
            return rw > 0;
        }
        public static bool Delete(string id)
        {
            // The schema has Inventory.GoodsID reference Goods.ID with ON DELETE CASCADE, which
            // SQLite applies only while foreign key enforcement is on.
            string del = "delete from Goods where ID = @ID";
            var row = DBHelper.helper.ExecuteNonQuery(del, new SQLiteParameter("@ID", id));
            return row > 0;
        }
    }
}
