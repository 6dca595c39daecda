/*
 * Runs the stock provider through insert, listing, lookup by address, ID and name part, update,
 * delete and count on a fresh database.
 */
using System;
using Entity;
using Xunit;

namespace DataProvider.Tests
{
    public class StockTests : DbTest
    {
        [Fact]
        public void StockIsInsertedFilteredUpdatedDeletedAndCounted()
        {
            Assert.True(StockProvider.Insert(new MyStock { Name = "春季盘点", Address = "一号仓库", Date = new DateTime(2026, 3, 1) }));
            Assert.True(StockProvider.Insert(new MyStock { Name = "秋季盘点", Address = "二号仓库", Date = new DateTime(2026, 9, 1) }));
            // The cast selects the MyStock overload, because a bare null would also fit the
            // MyStockFilter overload.
            Assert.Equal(2, StockProvider.GetList((MyStock)null).Count);
            Assert.Equal(2, StockProvider.GetCount());

            MyStock byAddress = StockProvider.GetOne(new MyStock { Address = "二号仓库" });
            Assert.Equal("秋季盘点", byAddress.Name);
            Assert.Equal(new DateTime(2026, 9, 1), StockProvider.GetOne(new MyStock { ID = byAddress.ID }).Date);
            Assert.Equal("一号仓库", Assert.Single(StockProvider.GetList(new MyStockFilter { Name = "春" })).Address);

            GoodsProvider.Insert(new MyGoods { Name = "铅笔", Inventory = 0, InventoryMin = 0 });
            // Ties a goods line to this stock's ID, to check that Update leaves it in place.
            SalesTests.AddLine(byAddress.ID, "01010101", 2, 10);
            byAddress.Name = "秋季复盘";
            Assert.True(StockProvider.Update(byAddress));
            Assert.Equal("二号仓库", StockProvider.GetOne(new MyStock { Name = "复盘" }).Address);
            Assert.Single(InventoryProvider.GetList(new MyInventory { SalesID = byAddress.ID }));

            // The name part "春季" finds 春季盘点, which is then deleted.
            Assert.True(StockProvider.Delete(StockProvider.GetOne(new MyStock { Name = "春季" })));
            Assert.Equal(1, StockProvider.GetCount());
        }
    }
}
