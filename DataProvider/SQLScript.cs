/*
 * Holds the SQL that creates the databases: a small UserConfigs store, and the main schema of
 * Category, Contact, Goods, the GoodsView view, Inventory, Sales, Stock and Config, followed by
 * seed rows for Config. The static strings are built once when the type initializes, so the values
 * joined into them, such as the version and creation time, are fixed at that moment rather than
 * when the script runs. GetUpdateSql assembles migration scripts from GetUpdateSqlList.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DataProvider
{
    public class SQLScript
    {

        /// <summary>
        /// Must stay declared above CreateAndInitBookDatabase: static initializers run in textual
        /// order, and that string calls DBVERSION.ToString(), which would throw on a still-null
        /// field.
        /// </summary>
        public static Version DBVERSION = new Version("0.0.0.1");
        /// <summary>
        /// Seeded into Config under the Password key by the creation script; it too must be
        /// initialized before that string, or an empty value would be seeded.
        /// </summary>
        public static string DBPASSWORD = "!!!";

        /// <summary>
        /// 建立配置库 
        /// </summary>
        internal static string ConfigDatabaseCreate =
@"CREATE TABLE [UserConfigs] (
  [Key] nvarchar(100) PRIMARY KEY NULL UNIQUE, 
  [Value] nvarchar(1000) NULL);";

        /// <summary>
        /// 建立书库并初始化数据 
        /// </summary>
        internal static string CreateAndInitBookDatabase =
"CREATE TABLE [Category] (" +
"  [ID] integer NOT NULL," +
"  [Name] nvarchar(255) NULL," +
"  PRIMARY KEY ([ID]));" +
"" +
"CREATE TABLE [Contact] (" +
"  [ID] nvarchar(20) NOT NULL," +
"  [CateID] int(20) NULL COLLATE BINARY," +
"  [Name] nvarchar(255) NULL," +
"  [Code] nvarchar(255) NULL," +
"  [TimeModi] datetime NULL," +
"  [TimeCrea] datetime NULL," +
"  PRIMARY KEY ([ID])," +
"  CONSTRAINT [CASCaDE] FOREIGN KEY ([CateID]) REFERENCES [Category] ([ID]) ON DELETE CASCADE);" +
"" +
"" +
"CREATE TABLE [Goods] (" +
"  [ID] nvarchar(20) NOT NULL," +
"  [ContactID] nvarchar(20) NULL," +
"  [CategoryID] int(11) NULL," +
"  [TimeModi] datetime NULL," +
"  [TimeCrea] datetime NULL," +
"  [Name] nvarchar(255) NULL," +
"  [Price] decimal(10,2) NULL," +
"  [Num] int NOT NULL," +
"  [Code] nvarchar(255) NULL," +
"  [LowerLimit] int(10) NULL," +
"  [UnitPrice] decimal(10,2) NULL," +
"  PRIMARY KEY ([ID])," +
"  CONSTRAINT [ContactID] FOREIGN KEY ([ContactID]) REFERENCES [Contact] ([ID]) ON DELETE CASCADE);" +
"" +
"CREATE VIEW [GoodsView] AS" +
"  SELECT [Goods].*, [Contact].[Name] AS [ContactName], [Category].[Name] AS [CategoryName] FROM [Goods]" +
"  LEFT JOIN [Contact] ON [Contact].[ID] = [Goods].[ContactID]" +
"  LEFT JOIN [Category] ON [Category].[ID] = [Goods].[CategoryID];" +
"" +
"CREATE TABLE [Inventory] (" +
"  [ID] integer NOT NULL," +
"  [SalesID] integer NULL," +
"  [GoodsID] nvarchar(20) NOT NULL," +
"  [TimeCrea] datetime NOT NULL," +
"  [Number] int(10) NULL," +
"  [NumberInventory] int(10) NULL," +
"  [Price] decimal(10, 2) NULL," +
"  [SN] nvarchar(20) NOT NULL," +
"  PRIMARY KEY ([ID])," +
"  CONSTRAINT [GoodsID] FOREIGN KEY ([GoodsID]) REFERENCES [Goods] ([ID]) ON DELETE CASCADE);" +
"" +
"CREATE TABLE [Sales] (" +
"  [ID] integer NOT NULL," +
"  [Name] nvarchar(255) NULL," +
"  [TimeSales] datetime NULL," +
"  [TimeCrea] datetime NULL," +
"  [SalesAddress] nvarchar(255) NULL," +
"  [Discount] decimal(10,2) NULL," +
"  [BusinessExpenses] decimal(10,2) NULL," +
"  [UnitPrice] decimal(10,2) NULL," +
"  [PriceTotal] decimal(10,2) NULL," +
"  [PriceInventory] decimal(10,2) NULL," +
"  [CaculatedProfit] decimal(10,2) NULL," +
"  [CaculatedProfitTotal] decimal(10,2) NULL," +
"  PRIMARY KEY ([ID]));" +
"" +
"" +
"CREATE TABLE [Stock] (" +
"  [ID] integer NOT NULL," +
"  [Name] nvarchar(255) NULL," +
"  [Address] nvarchar(255) NULL," +
"  [TimeStock] datetime NULL," +
"  [TimeCrea] datetime NULL," +
"  PRIMARY KEY ([ID]));" +
"" +
"CREATE TABLE [Config] (" +
"  [Key] nvarchar(50) NOT NULL UNIQUE ON CONFLICT REPLACE," +
"  [Value] nvarchar(50) NOT NULL);" +
"delete from 'Config';" +
"insert into 'Config'('Key','Value') values('DBVersion'," + "'" + DBVERSION.ToString() + "');" +
"insert into 'Config'('Key','Value') values('CategoryRootID'," + "'" + Guid.Empty.ToString().ToUpper() + "');" +
"insert into 'Config'('Key','Value') values('ContactRootID'," + "'" + Guid.Empty.ToString().ToUpper() + "');" +
"insert into 'Config'('Key','Value') values('GoodsRootID'," + "'" + Guid.Empty.ToString().ToUpper() + "');" +
"insert into 'Config'('Key','Value') values('CreateTime'," + "'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "');" +
"insert into 'Config'('Key','Value') values('Password'," + "'" + DBPASSWORD + "');";

        /// <summary>
        /// Puts each script from GetUpdateSqlList on its own line; with no entries the result is an
        /// empty string.
        /// </summary>
        public static string GetUpdateSql(Version current)
        {
            var dict = GetUpdateSqlList(current);
            var sb = new StringBuilder();
            foreach (var update in dict)
            {
                sb.AppendLine(update.Value);
            }
            return sb.ToString();
        }

        private static Dictionary<Version, string> GetUpdateSqlList(Version current)
        {
            Dictionary<Version, string> dict = new Dictionary<Version, string>();
            return dict;
        }

    }
}
