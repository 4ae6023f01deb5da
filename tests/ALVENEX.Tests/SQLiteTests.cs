/*
 * Runs the SQLiteHelper calls against a new database file: creating a table twice, inserting
 * through a command or a connection, updating, querying with and without parameters, deleting by a
 * list of keys, and dropping the table. The constructor creates and opens the file before each
 * test, and Dispose closes it and deletes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using SelreFen.Data.SQLite;
using Xunit;

namespace ALVENEX.Tests
{
    public class SQLiteTests : IDisposable
    {
        /// <summary>
        /// A unique file for each test instance, so runs never share rows.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "sqlitehelper-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly SQLiteConnection connection;

        public SQLiteTests()
        {
            SQLiteConnection.CreateFile(file);
            // Pooling=false so that disposing the connection really closes the file before
            // File.Delete runs.
            connection = new SQLiteConnection("Data Source=" + file + "; Pooling=false; FailIfMissing=false");
            connection.Open();
        }

        public void Dispose()
        {
            connection.Dispose();
            File.Delete(file);
        }

        [Fact]
        public void InsertsUpdatesQueriesAndDeletesRows()
        {
            SQLiteHelper.CreateTable(connection, "SwitchInfo", new[] { "Guid VARCHAR(36) PRIMARY KEY", "Name CHAR(16)", "Value REAL" });
            // Creating the same table a second time is expected not to throw.
            SQLiteHelper.CreateTable(connection, "SwitchInfo", new[] { "Guid VARCHAR(36) PRIMARY KEY", "Name CHAR(16)", "Value REAL" });
            using (SQLiteCommand cmd = new SQLiteCommand(connection))
            {
                // The apostrophe in "it's" must survive the insert; the query at 523 reads it back
                // unchanged.
                SQLiteHelper.Insert(cmd, "SwitchInfo", new Dictionary<string, object> { { "Guid", "a" }, { "Name", "it's" }, { "Value", 1.5 } });
                SQLiteHelper.Insert(cmd, "SwitchInfo", new Dictionary<string, object> { { "Guid", "b" }, { "Name", "two" }, { "Value", 2.5 } });
                SQLiteHelper.Insert(connection, "SwitchInfo", new Dictionary<string, object> { { "Guid", "c" }, { "Name", "three" }, { "Value", 3.5 } });
                // Sets Value to 9.0 only in the row whose Guid is "b".
                SQLiteHelper.Update(cmd, "SwitchInfo", new Dictionary<string, object> { { "Value", 9.0 } }, "Guid", "b");
            }
            Assert.Equal(3, Convert.ToInt32(SQLiteHelper.ExecuteScalar(connection, "SELECT COUNT(*) FROM SwitchInfo")));

            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, "SELECT Name, Value FROM SwitchInfo WHERE Guid = @g", new SQLiteParameter("@g", "b"));
            Assert.Equal(9.0, Convert.ToDouble(ds.Tables[0].Rows[0]["Value"]));
            Assert.Equal("it's", SQLiteHelper.ExecuteDataSet(connection, "SELECT Name FROM SwitchInfo WHERE Guid = 'a'", null).Tables[0].Rows[0][0]);

            // Of "a" and "x" only "a" exists, so exactly one row is removed.
            Assert.Equal(1, SQLiteHelper.Delete(connection, "SwitchInfo", "Guid", new[] { "a", "x" }));
            // The quote in "o'k" must not break the generated text; only "c" matches, so the count
            // is 1.
            Assert.Equal(1, SQLiteHelper.Execute(connection, SQLiteHelper.GetDeleteCommandText("SwitchInfo", "Guid", new[] { "c", "o'k" })));
            // Only row "b" is left, so deleting all rows removes one.
            Assert.Equal(1, SQLiteHelper.Execute(connection, SQLiteHelper.GetDeleteAllCommandText("SwitchInfo")));

            SQLiteHelper.DropTable(connection, "SwitchInfo");
            // sqlite_master lists the table's schema entry, and there is none once the table is
            // dropped.
            Assert.Equal(0, Convert.ToInt32(SQLiteHelper.ExecuteScalar(connection, "SELECT COUNT(*) FROM sqlite_master WHERE name = 'SwitchInfo'")));
        }
    }
}
