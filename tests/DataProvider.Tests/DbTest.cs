using System;
using System.IO;
using DataProvider;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataProvider.Tests
{
    /// <summary>
    /// Each test starts on a new database file, opened the way DBHelper opens its own.
    /// </summary>
    public abstract class DbTest
    {
        /// <summary>
        /// A GUID in the name gives every test its own file.
        /// </summary>
        protected readonly string dbPath = Path.Combine(Path.GetTempPath(), "e_commerce_test_" + Guid.NewGuid().ToString("N") + ".db");

        protected DbTest()
        {
            // The static helper is replaced for every test, which is why parallel runs are turned
            // off for the assembly.
            DBHelper.helper = DBHelper.Open(dbPath);
        }
    }
}
