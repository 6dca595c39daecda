/*
 * Tests the sales provider: insert, list, partial-name search, lookup and count, refusal of a
 * repeated name at one address, and updates that keep values and lines. It also checks deletes
 * that rework goods stock and unit price from the remaining lines. AddLine writes Inventory rows
 * directly and is shared with ChartTests and StockTests.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using Entity;
using Xunit;

namespace DataProvider.Tests
{
    public class SalesTests : DbTest
    {
        private static MySales Sale(string name, string address)
        {
            // Every sale shares the same date and amounts, so the tests vary only the name and
            // address.
            return new MySales { Name = name, SalesAddress = address, Date = new DateTime(2026, 3, 2), Discount = 1.5m, BusinessExpenses = 3m, Price = 40, Total = 38.5 };
        }

        /// <summary>
        /// A goods line of a record, written as a caller of the library writes it.
        /// </summary>
        internal static void AddLine(string salesID, string goodsID, int number, double price)
        {
            // Parameters carry every value. SN takes the first 20 hex characters of a new Guid, so
            // it differs per line.
            DBHelper.helper.ExecuteNonQuery(
                "insert into Inventory(SalesID,GoodsID,TimeCrea,Number,Price,SN) values(@SalesID,@GoodsID,@TimeCrea,@Number,@Price,@SN);",
                new SQLiteParameter("@SalesID", salesID), new SQLiteParameter("@GoodsID", goodsID),
                new SQLiteParameter("@TimeCrea", DateTime.Now), new SQLiteParameter("@Number", number),
                new SQLiteParameter("@Price", price), new SQLiteParameter("@SN", Guid.NewGuid().ToString("N").Substring(0, 20)));
        }

        [Fact]
        public void SalesAreInsertedListedFoundAndCounted()
        {
            Assert.True(SalesProvider.Insert(Sale("张三", "北京路1号")));
            Assert.True(SalesProvider.Insert(Sale("李四", "南京路2号")));
            Assert.Equal(2, SalesProvider.GetList(null).Count);
            Assert.Equal(2, SalesProvider.GetCount());

            // MySalesFilter matches part of a name, so "李" finds only 李四.
            MySales found = Assert.Single(SalesProvider.Search(new MySalesFilter { Name = "李" }));
            MySales one = SalesProvider.GetOne(new MySales { ID = found.ID });
            Assert.Equal("南京路2号", one.SalesAddress);
            Assert.Equal(new DateTime(2026, 3, 2), one.Date);
        }

        [Fact]
        public void SaleOfTheSameNameAtAnAddressAlreadyRecordedIsRefused()
        {
            Assert.True(SalesProvider.Insert(Sale("张三", "北京路1号")));
            // A sale is refused only when both name and address match an existing one. 张 at the
            // same address is accepted, so the count is 2.
            Assert.False(SalesProvider.Insert(Sale("张三", "北京路1号")));
            Assert.True(SalesProvider.Insert(Sale("张", "北京路1号")));
            Assert.Equal(2, SalesProvider.GetCount());
        }

        [Fact]
        public void UpdateKeepsTheSalesValuesAndLines()
        {
            SalesProvider.Insert(Sale("张三", "北京路1号"));
            MySales sale = SalesProvider.GetOne(new MySales { SalesAddress = "北京路1号" });
            // This first goods item gets ID 01010101, the ID the line below refers to.
            GoodsProvider.Insert(new MyGoods { Name = "铅笔", Inventory = 0, InventoryMin = 0 });
            AddLine(sale.ID, "01010101", 2, 10);
            sale.Total = 36;
            Assert.True(SalesProvider.Update(sale));

            MySales updated = Assert.Single(SalesProvider.GetList(null));
            // The update leaves the sale's line in place and keeps every field, with only Total
            // changed to 36.
            Assert.Single(InventoryProvider.GetList(new MyInventory { SalesID = updated.ID }));
            Assert.Equal(("张三", "北京路1号", 1.5m, 3m, 40.0, 36.0),
                (updated.Name, updated.SalesAddress, updated.Discount, updated.BusinessExpenses, updated.Price, updated.Total));
        }

        [Fact]
        public void DeleteTakesAllTheSalesLinesOutOfTheGoods()
        {
            GoodsProvider.Insert(new MyGoods { Name = "铅笔", Inventory = 0, InventoryMin = 0 });
            // The explicit ID "02" is kept as given.
            GoodsProvider.Insert(new MyGoods { ID = "02", Name = "橡皮", Inventory = 0, InventoryMin = 0 });
            SalesProvider.Insert(Sale("张三", "北京路1号"));
            SalesProvider.Insert(Sale("李四", "南京路2号"));
            string first = SalesProvider.GetOne(new MySales { SalesAddress = "北京路1号" }).ID;
            string second = SalesProvider.GetOne(new MySales { SalesAddress = "南京路2号" }).ID;
            AddLine(first, "01010101", 2, 10);
            AddLine(first, "02", 3, 20);
            AddLine(first, "01010101", 1, 12);
            AddLine(second, "01010101", 1, 10);
            AddLine(second, "01010101", 3, 14);
            AddLine(second, "02", 1, 16);

            Assert.True(SalesProvider.Delete(new MySales { ID = first }));

            Assert.Null(SalesProvider.GetOne(new MySales { ID = first }));
            Assert.Empty(InventoryProvider.GetList(new MyInventory { SalesID = first }));
            Assert.Equal(3, InventoryProvider.GetList(new MyInventory { SalesID = second }).Count);
            // The expected values come from the second sale's lines alone. 01010101 has 1+3 = 4
            // units at (1×10+3×14)/4 = 13, and 02 has 1 unit at 16.
            Assert.Equal(4, GoodsProvider.GetOne(new MyGoods { ID = "01010101" }).Inventory);
            Assert.Equal(1, GoodsProvider.GetOne(new MyGoods { ID = "02" }).Inventory);
            Assert.Equal(13.0, Convert.ToDouble(DBHelper.helper.ExecuteScalar("select UnitPrice from Goods where ID = '01010101'")));
            Assert.Equal(16.0, Convert.ToDouble(DBHelper.helper.ExecuteScalar("select UnitPrice from Goods where ID = '02'")));
        }
    }
}
