/*
 * Builds two categories, two contacts and three goods, then checks lookups, counts, updates,
 * deletes, generated goods IDs, the two filter kinds and the low-stock list. Category IDs are read
 * back by name, because Insert returns only a success flag.
 */
using System.Collections.Generic;
using System.Linq;
using Entity;
using Xunit;

namespace DataProvider.Tests
{
    public class GoodsTests : DbTest
    {
        private readonly string books, stationery;

        /// <summary>
        /// Two categories, two contacts (0101 and 0201) and three goods, the last two on contact 0201.
        /// </summary>
        public GoodsTests()
        {
            GoodsCateProvider.Insert(new MyGoodsCate { Name = "图书" });
            GoodsCateProvider.Insert(new MyGoodsCate { Name = "文具" });
            books = GoodsCateProvider.GetOne(new MyGoodsCate { Name = "图书" }).ID;
            stationery = GoodsCateProvider.GetOne(new MyGoodsCate { Name = "文具" }).ID;
            ContactProvider.Insert(new MyContact { Name = "新华书店" });
            ContactProvider.Insert(new MyContact { Name = "晨光文具" });
            Assert.True(GoodsProvider.Insert(new MyGoods { Name = "语文课本", ContactID = "0101", CategoryID = books, Code = "B1", Price = 20, Inventory = 5, InventoryMin = 10 }));
            Assert.True(GoodsProvider.Insert(new MyGoods { Name = "铅笔", ContactID = "0201", CategoryID = stationery, Price = 2, Inventory = 10, InventoryMin = 10 }));
            Assert.True(GoodsProvider.Insert(new MyGoods { Name = "橡皮", ContactID = "0201", CategoryID = stationery, Price = 1, Inventory = 30, InventoryMin = 10 }));
        }

        private static string[] Names(IEnumerable<MyGoods> goods)
        {
            // Names are sorted so the assertions do not depend on the order the provider returns
            // them in.
            return goods.Select(g => g.Name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void GoodsAreFoundCountedUpdatedAndDeleted()
        {
            // The first goods inserted gets the ID 01010101.
            MyGoods book = GoodsProvider.GetOne(new MyGoods { ID = "01010101" });
            Assert.Equal("语文课本", book.Name);
            Assert.Equal("B1", book.Code);
            Assert.Equal(books, book.CategoryID);
            Assert.Equal(5, book.Inventory);
            Assert.Equal(10, book.InventoryMin);
            // A plain string searches names by part. An empty string returns every goods item.
            Assert.Equal(new[] { "语文课本" }, Names(GoodsProvider.GetList("课本")));
            Assert.Equal(3, GoodsProvider.GetCount());

            book.Price = 25;
            book.CategoryID = stationery;
            Assert.True(GoodsProvider.Update(book));
            MyGoods updated = GoodsProvider.GetOne(new MyGoods { ID = "01010101" });
            Assert.Equal(25, updated.Price);
            Assert.Equal(stationery, updated.CategoryID);

            Assert.True(GoodsProvider.Delete("01010101"));
            Assert.Equal(2, GoodsProvider.GetCount());
            // After the delete, GetOne gives null for the ID.
            Assert.Null(GoodsProvider.GetOne(new MyGoods { ID = "01010101" }));
        }

        [Fact]
        public void NewGoodsTakeTheSerialAfterTheHighestOneAndTheirContactID()
        {
            // Later goods take the eight-digit serial after the highest one, 01010102 and then
            // 01010103, followed by their contact ID 0201.
            Assert.Equal(new[] { "01010101", "010101020201", "010101030201" },
                GoodsProvider.GetList("").Select(g => g.ID).OrderBy(id => id).ToArray());
        }

        [Fact]
        public void GoodsFilterMatchesWholeNamesAndGoodsFilterParts()
        {
            // A MyGoods filter matches contact and category names whole, so "晨光" below finds
            // nothing.
            Assert.Equal(new[] { "橡皮", "铅笔" }, Names(GoodsProvider.GetList(new MyGoods { Contact = "晨光文具" })));
            Assert.Equal(new[] { "语文课本" }, Names(GoodsProvider.GetList(new MyGoods { CategoryName = "图书" })));
            Assert.Empty(GoodsProvider.GetList(new MyGoods { Contact = "晨光" }));

            // MyGoodsFilter matches parts, and "0103" occurs only in 橡皮's ID 010101030201.
            Assert.Equal(new[] { "橡皮", "铅笔" }, Names(GoodsProvider.GetList(new MyGoodsFilter { Contact = "晨光", CategoryName = "文" })));
            Assert.Equal(new[] { "橡皮" }, Names(GoodsProvider.GetList(new MyGoodsFilter { ID = "0103" })));
        }

        [Fact]
        public void InventoryLowListsOnlyGoodsBelowTheirLimit()
        {
            // Only 语文课本 has Inventory 5 under its limit of 10. 铅笔 sits exactly at its limit and is
            // not listed.
            Assert.Equal(new[] { "语文课本" }, Names(GoodsProvider.SearchInventoryLow()));
        }
    }
}
