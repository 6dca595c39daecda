/*
 * Walks contacts through numbering, lookup by ID, name search, update and delete on a fresh
 * database.
 */
using Entity;
using Xunit;

namespace DataProvider.Tests
{
    public class ContactTests : DbTest
    {
        [Fact]
        public void ContactsAreNumberedSearchedUpdatedAndDeleted()
        {
            ContactCateProvider.Insert(new MyContactCate { Name = "供应商" });
            // A null filter returns the only category, whose ID is assigned in the update below.
            string cateID = ContactCateProvider.GetOne(null).ID;

            var first = new MyContact { Name = "新华书店", Code = "XH" };
            var second = new MyContact { Name = "晨光文具" };
            Assert.True(ContactProvider.Insert(first));
            Assert.True(ContactProvider.Insert(second));
            // IDs follow insert order in a four-digit form: the first contact gets 0101 and the
            // second 0201.
            Assert.Equal("0101", first.ID);
            Assert.Equal("0201", second.ID);

            Assert.Equal("晨光文具", ContactProvider.GetOne(new MyContact { ID = "0201" }).Name);
            Assert.Equal("XH", ContactProvider.GetOne(new MyContact { ID = "0101" }).Code);
            // The name search matches part of a name.
            Assert.Equal("0101", Assert.Single(ContactProvider.GetList(new MyContact { Name = "新华" })).ID);

            Assert.True(ContactProvider.Update(new MyContact { ID = "0101", Name = "新华书店总店", CateID = cateID, Code = "XH01" }));
            MyContact updated = ContactProvider.GetOne(new MyContact { ID = "0101" });
            Assert.Equal("新华书店总店", updated.Name);
            Assert.Equal(cateID, updated.CateID);
            Assert.Equal("XH01", updated.Code);

            // the shared connection stays open after an update
            Assert.True(GoodsCateProvider.Insert(new MyGoodsCate { Name = "图书" }));

            // Deleting by the entity removes only the second contact, leaving one.
            Assert.True(ContactProvider.Delete(second));
            Assert.Single(ContactProvider.GetList(null));
        }
    }
}
