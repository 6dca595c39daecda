/*
 * Runs the goods and contact category providers through insert, list, name search, lookup by ID,
 * rename and delete, each on a fresh database from DbTest. A third test shows that updating a
 * contact category with an unknown or empty ID adds it instead.
 */
using Entity;
using Xunit;

namespace DataProvider.Tests
{
    public class CategoryTests : DbTest
    {
        [Fact]
        public void GoodsCategoriesAreInsertedListedSearchedRenamedAndDeleted()
        {
            Assert.True(GoodsCateProvider.Insert(new MyGoodsCate { Name = "图书" }));
            Assert.True(GoodsCateProvider.Insert(new MyGoodsCate { Name = "文具" }));
            Assert.Equal(2, GoodsCateProvider.GetList(null).Count);

            // The name filter matches part of a name: "文" finds 文具 but not 图书.
            MyGoodsCate cate = Assert.Single(GoodsCateProvider.GetList(new MyGoodsCate { Name = "文" }));
            Assert.Equal("文具", GoodsCateProvider.GetOne(new MyGoodsCate { ID = cate.ID }).Name);

            cate.Name = "办公用品";
            Assert.True(GoodsCateProvider.Update(cate));
            Assert.Equal("办公用品", GoodsCateProvider.GetOne(new MyGoodsCate { ID = cate.ID }).Name);

            Assert.True(GoodsCateProvider.Delete(cate));
            // Exactly the other category remains, so the delete removed only the matching ID.
            Assert.Equal("图书", Assert.Single(GoodsCateProvider.GetList(null)).Name);
        }

        [Fact]
        public void ContactCategoriesAreInsertedListedSearchedRenamedAndDeleted()
        {
            Assert.True(ContactCateProvider.Insert(new MyContactCate { Name = "供应商" }));
            Assert.True(ContactCateProvider.Insert(new MyContactCate { Name = "客户" }));
            Assert.Equal(2, ContactCateProvider.GetList(null).Count);

            MyContactCate cate = Assert.Single(ContactCateProvider.GetList(new MyContactCate { Name = "客" }));
            Assert.Equal("客户", ContactCateProvider.GetOne(new MyContactCate { ID = cate.ID }).Name);

            cate.Name = "大客户";
            Assert.True(ContactCateProvider.Update(cate));
            Assert.Equal("大客户", ContactCateProvider.GetOne(new MyContactCate { ID = cate.ID }).Name);

            Assert.True(ContactCateProvider.Delete(cate));
            Assert.Equal("供应商", Assert.Single(ContactCateProvider.GetList(null)).Name);
        }

        [Fact]
        public void ContactCategoryUpdateOfAnUnknownOrEmptyIdInsertsIt()
        {
            // No row has ID 7, yet Update returns true and a row appears. An empty ID does the
            // same, which gives two rows.
            Assert.True(ContactCateProvider.Update(new MyContactCate { ID = "7", Name = "零售" }));
            Assert.Equal("零售", Assert.Single(ContactCateProvider.GetList(null)).Name);
            Assert.True(ContactCateProvider.Update(new MyContactCate { ID = "", Name = "批发" }));
            Assert.Equal(2, ContactCateProvider.GetList(null).Count);
        }
    }
}
