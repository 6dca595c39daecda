/*
 * Checks the chart queries against a fixed data set built in the constructor. It covers sums per
 * day, week, month and year, the full list of period labels, top-N goods lists limited to the date
 * range, and profit per category. Row and Column read values from the returned tables by period
 * label or column name.
 */
using System;
using System.Data;
using System.Linq;
using Entity;
using Xunit;

namespace DataProvider.Tests
{
    public class ChartTests : DbTest
    {
        /// <summary>
        /// March 1 to April 30, 2026 takes in the first three sales and leaves out the June one.
        /// </summary>
        private static readonly DateTime start = new DateTime(2026, 3, 1), end = new DateTime(2026, 4, 30);

        /// <summary>
        /// Goods in two categories; three sales in March and April with their goods lines, and one in June, after the range.
        /// </summary>
        public ChartTests()
        {
            GoodsCateProvider.Insert(new MyGoodsCate { Name = "图书" });
            GoodsCateProvider.Insert(new MyGoodsCate { Name = "文具" });
            ContactProvider.Insert(new MyContact { Name = "新华书店" });
            // "0101" is the ID the first inserted contact receives, as ContactTests shows.
            var book = new MyGoods { Name = "语文课本", ContactID = "0101", CategoryID = "1", Price = 10 };
            var pencil = new MyGoods { Name = "铅笔", ContactID = "0101", CategoryID = "2", Price = 1 };
            var eraser = new MyGoods { Name = "橡皮", ContactID = "0101", CategoryID = "2", Price = 0.5 };
            foreach (var goods in new[] { book, pencil, eraser }) GoodsProvider.Insert(goods);

            AddSale("一号", new DateTime(2026, 3, 2), 100, 5, 95, 2, (book, 3, 15), (pencil, 10, 2));
            AddSale("二号", new DateTime(2026, 3, 18), 50, 0, 50, 1, (pencil, 5, 2), (eraser, 4, 1));
            AddSale("三号", new DateTime(2026, 4, 10), 30, 2, 28, 0, (book, 1, 20));
            AddSale("四号", new DateTime(2026, 6, 1), 100, 0, 100, 0, (eraser, 100, 1));
        }

        private static void AddSale(string address, DateTime date, double price, decimal discount, double total, decimal expenses, params (MyGoods goods, int number, double price)[] lines)
        {
            SalesProvider.Insert(new MySales { SalesAddress = address, Date = date, Price = price, Discount = discount, Total = total, BusinessExpenses = expenses });
            // The sale is found again by its address, which is unique in this data, to get its new
            // ID.
            string salesID = SalesProvider.GetOne(new MySales { SalesAddress = address }).ID;
            foreach (var line in lines) SalesTests.AddLine(salesID, line.goods.ID, line.number, line.price);
        }

        private static double[] Row(DataTable table, string period, params string[] columns)
        {
            // Single throws unless exactly one row carries the period, so a missing or duplicated
            // label fails the test.
            DataRow row = table.Rows.Cast<DataRow>().Single(r => r["SalePeriod"].ToString() == period);
            return columns.Select(c => Convert.ToDouble(row[c])).ToArray();
        }

        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void ChartLineSumsEachPeriod()
        {
            string[] sums = { "UnitPrice", "Discount", "PriceTotal", "BusinessExpenses", "InventoryTotal" };
            DataTable byMonth = ChartProvider.ChartLine("M", start, end);
            // March adds both March sales: 100+50 for UnitPrice, 95+50 for PriceTotal and 2+1 for
            // expenses. April has only 三号. 199 equals number×price summed over all six lines,
            // June's 100 included, and is expected in every period.
            Assert.Equal(new[] { 150.0, 5.0, 145.0, 3.0, 199.0 }, Row(byMonth, "2026-03", sums));
            Assert.Equal(new[] { 30.0, 2.0, 28.0, 0.0, 199.0 }, Row(byMonth, "2026-04", sums));
            Assert.Equal(new[] { "2026-03", "2026-04" }, Column(byMonth, "StockPeriod"));

            DataTable byDay = ChartProvider.ChartLine("D", start, end);
            Assert.Equal(new[] { 100.0, 5.0, 95.0, 2.0, 199.0 }, Row(byDay, "2026-03-02", sums));
            Assert.Equal(new[] { 50.0, 0.0, 50.0, 1.0, 199.0 }, Row(byDay, "2026-03-18", sums));
        }

        [Fact]
        public void ChartByPeriodListsEveryPeriodFromStartToEnd()
        {
            DataTable byWeek = ChartProvider.ChartByPeriod("W", new DateTime(2026, 3, 1), new DateTime(2026, 3, 20));
            // 2026-03-01 is a Sunday, so it falls in week 08. Weeks 09 to 11 begin on Mondays 2, 9
            // and 16 March. Weeks without a sale show an empty UnitPrice.
            Assert.Equal(new[] { "2026-08", "2026-09", "2026-10", "2026-11" }, Column(byWeek, "SalePeriod"));
            Assert.Equal(new[] { "", "100", "", "50" }, Column(byWeek, "UnitPrice"));

            // Every calendar year touched is listed, including 2025, which has no sales.
            Assert.Equal(new[] { "2025", "2026" }, Column(ChartProvider.ChartByPeriod("Y", new DateTime(2025, 12, 1), end), "SalePeriod"));

            // week labels across a new year are written as SQLite's strftime writes them
            DataTable weeks = DBHelper.helper.ExecuteDataTable(
                "with recursive d(day) as (select '2029-12-20' union all select date(day, '+1 day') from d where day < '2030-01-20') " +
                "select strftime('%Y-%W', day) as SalePeriod from d group by SalePeriod order by min(day)");
            // The recursive query lists each day and groups it by strftime, so SQLite supplies the
            // expected labels. These include 2030-00 for the days before that year's first Monday.
            Assert.Equal(Column(weeks, "SalePeriod"), Column(ChartProvider.ChartByPeriod("W", new DateTime(2029, 12, 20), new DateTime(2030, 1, 20)), "SalePeriod"));
        }

        [Fact]
        public void TopListsRankOnlyTheSalesInTheRange()
        {
            Assert.Equal(new[] { "铅笔", "橡皮" }, Column(ChartProvider.TopSaleCount(start, end, 2), "Name"));
            Assert.Equal(new[] { "语文课本", "铅笔" }, Column(ChartProvider.TopSaleTotal(start, end, 2), "Name"));
            DataTable stockCount = ChartProvider.TopStockCount(start, end, 3);
            Assert.Equal(new[] { "橡皮", "语文课本", "铅笔" }, Column(stockCount, "Name"));
            // Counts are the in-range quantities: eraser 4, book 3+1, pencil 10+5. The June sale
            // of 100 erasers is left out.
            Assert.Equal(new[] { "4", "4", "15" }, Column(stockCount, "count"));
            Assert.Equal(new[] { "橡皮", "铅笔" }, Column(ChartProvider.TopStockTotal(start, end, 2), "Name"));
        }

        [Fact]
        public void ProfitIsGivenByCategoryHighestFirst()
        {
            var all = ChartProvider.Profit(start, end, null);
            // Categories come back with the larger profit first. The name "所有分类" acts as no
            // filter, while a real category name keeps only that category.
            Assert.Equal(new[] { ("文具", 183.0), ("图书", 90.0) }, all.Select(p => (p.Name, p.ProfitTotal)).ToArray());
            Assert.Equal(2, ChartProvider.Profit(start, end, new MyGoodsCate { Name = "所有分类" }).Count);
            Assert.Equal("图书", Assert.Single(ChartProvider.Profit(start, end, new MyGoodsCate { Name = "图书" })).Name);
        }
    }
}
