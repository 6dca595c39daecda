/*
 * Builds a fresh database from fixed sample records and prints several reports over it. Main
 * deletes the database file and inserts two categories, one contact and three goods through the
 * providers. It then records two sales through AddSale, which writes each sale's lines straight
 * into the Inventory table with SQL. Finally it queries the providers over a date range and writes
 * the results to the console, with Print laying out the returned tables.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DataProvider;
using Entity;

namespace Example
{
    /// <summary>
    /// Records a small shop's categories, contact, goods and two sales on a new database, then prints what the library computes from them.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            // Deleting the file first makes each run start from an empty database; File.Delete
            // does nothing if the file is absent.
            File.Delete(DBHelper.DbPath);

            GoodsCateProvider.Insert(new MyGoodsCate { Name = "图书" });
            GoodsCateProvider.Insert(new MyGoodsCate { Name = "文具" });
            // Each category ID is read back by looking up its name, so the two names must differ
            // for GetOne to return the right row.
            string books = GoodsCateProvider.GetOne(new MyGoodsCate { Name = "图书" }).ID;
            string stationery = GoodsCateProvider.GetOne(new MyGoodsCate { Name = "文具" }).ID;
            var contact = new MyContact { Name = "新华书店" };
            ContactProvider.Insert(contact);

            // Stock is set so that two goods sit below their minimum (2 of 5 and 8 of 10) while
            // the pencil stays above it (50 of 20).
            var book = new MyGoods { Name = "语文课本", ContactID = contact.ID, CategoryID = books, Price = 10, Inventory = 2, InventoryMin = 5 };
            var pencil = new MyGoods { Name = "铅笔", ContactID = contact.ID, CategoryID = stationery, Price = 1, Inventory = 50, InventoryMin = 20 };
            var eraser = new MyGoods { Name = "橡皮", ContactID = contact.ID, CategoryID = stationery, Price = 0.5, Inventory = 8, InventoryMin = 10 };
            foreach (var goods in new[] { book, pencil, eraser }) GoodsProvider.Insert(goods);

            AddSale("人民路12号", new DateTime(2026, 3, 2), 100, 95, (book, 3, 15), (pencil, 10, 2));
            AddSale("解放路8号", new DateTime(2026, 4, 10), 60, 60, (book, 2, 20), (eraser, 4, 1));

            // This range, 1 March to 30 April, covers both sale dates, 2 March and 10 April.
            DateTime start = new DateTime(2026, 3, 1), end = new DateTime(2026, 4, 30);
            Console.WriteLine("== Low inventory: " + string.Join(", ", GoodsProvider.SearchInventoryLow().Select(g => g.Name + " " + g.Inventory + "/" + g.InventoryMin)));
            Print("Top sales by count", ChartProvider.TopSaleCount(start, end));
            Print("Top sales by total", ChartProvider.TopSaleTotal(start, end));
            Console.WriteLine("== Profit by category: " + string.Join(", ", ChartProvider.Profit(start, end, null).Select(p => p.Name + " " + p.ProfitTotal)));
            Print("Sales by month", ChartProvider.ChartByPeriod("M", start, end));
        }

        private static void AddSale(string address, DateTime date, double price, double total, params (MyGoods goods, int number, double price)[] lines)
        {
            SalesProvider.Insert(new MySales { SalesAddress = address, Date = date, Price = price, Total = total });
            // The new sale is found again by its address alone, so each call needs an address not
            // used by an earlier sale.
            string salesID = SalesProvider.GetOne(new MySales { SalesAddress = address }).ID;
            foreach (var line in lines)
            {
                // Each tuple becomes one Inventory row tied to the sale. SN joins the sale ID, a
                // dash and the goods ID, so one sale listing the same goods twice would repeat an
                // SN.
                DBHelper.helper.ExecuteNonQuery(
                    "insert into Inventory(SalesID,GoodsID,TimeCrea,Number,Price,SN) values(@SalesID,@GoodsID,@TimeCrea,@Number,@Price,@SN);",
                    new SQLiteParameter("@SalesID", salesID), new SQLiteParameter("@GoodsID", line.goods.ID),
                    new SQLiteParameter("@TimeCrea", DateTime.Now), new SQLiteParameter("@Number", line.number),
                    new SQLiteParameter("@Price", line.price), new SQLiteParameter("@SN", salesID + "-" + line.goods.ID));
            }
        }

        private static void Print(string title, DataTable table)
        {
            // A header line joins the column names with " | ", and each row then prints its values
            // in the same column order.
            Console.WriteLine("== " + title + ": " + string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow row in table.Rows)
            {
                Console.WriteLine("   " + string.Join(" | ", row.ItemArray));
            }
        }
    }
}
