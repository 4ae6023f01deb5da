/*
 * Builds and runs SQLite statements on a connection the caller opens and owns. Each call creates
 * its own command and disposes it, except the Insert and Update overloads that take a command.
 * Those reuse the caller's command, so several writes share its connection and transaction.
 * Insert, Update and Delete bind one numbered parameter per value through AddParameter. The two
 * GetDelete methods only return SQL text for running later.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace SelreFen.Data.SQLite
{
    /// <summary>
    /// SQL helpers over System.Data.SQLite. Table and column names go into the SQL text; values
    /// always go in as parameters.
    /// </summary>
    public static class SQLiteHelper
    {
        /// <summary>
        /// Creates the table when it does not exist; each column is a full definition such as
        /// "id VARCHAR(36) PRIMARY KEY".
        /// </summary>
        public static void CreateTable(SQLiteConnection connection, string tableName, string[] columns)
        {
            // Columns are joined with commas: { "id VARCHAR(36) PRIMARY KEY", "name TEXT" } gives
            // "CREATE TABLE IF NOT EXISTS t (id VARCHAR(36) PRIMARY KEY, name TEXT)".
            Execute(connection, string.Format("CREATE TABLE IF NOT EXISTS {0} ({1})", tableName, string.Join(", ", columns)));
        }

        public static void DropTable(SQLiteConnection connection, string tableName)
        {
            Execute(connection, string.Format("DROP TABLE IF EXISTS {0}", tableName));
        }

        /// <summary>
        /// Runs a statement; returns the number of rows changed.
        /// </summary>
        public static int Execute(SQLiteConnection connection, string commandText, params SQLiteParameter[] parameters)
        {
            // Only the command is disposed; the connection stays open for the caller.
            using (SQLiteCommand command = CreateCommand(connection, commandText, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(SQLiteConnection connection, string commandText, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand command = CreateCommand(connection, commandText, parameters))
            {
                // Returns the first column of the first row, or null when the query returns no
                // rows.
                return command.ExecuteScalar();
            }
        }

        public static DataSet ExecuteDataSet(SQLiteConnection connection, string commandText, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand command = CreateCommand(connection, commandText, parameters))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
            {
                DataSet ds = new DataSet();
                // Fill puts each result set of the statement into its own DataTable.
                adapter.Fill(ds);
                return ds;
            }
        }

        public static int Insert(SQLiteConnection connection, string tableName, Dictionary<string, object> values)
        {
            // Wraps the command-taking overload with a command made and disposed here.
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                return Insert(command, tableName, values);
            }
        }

        /// <summary>
        /// Inserts one row through the given command (its connection and transaction), replacing
        /// the command's text and parameters.
        /// </summary>
        public static int Insert(SQLiteCommand command, string tableName, Dictionary<string, object> values)
        {
            // Clearing first matters when one command is reused, because parameters left from an
            // earlier call would otherwise stay bound.
            command.Parameters.Clear();
            StringBuilder names = new StringBuilder();
            StringBuilder marks = new StringBuilder();
            int i = 0;
            // Names and placeholders are built in the same pass over the dictionary, so they stay
            // in matching order: { name: "a", age: 3 } gives "INSERT INTO t (name, age) VALUES
            // (@v0, @v1)".
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (i > 0)
                {
                    names.Append(", ");
                    marks.Append(", ");
                }
                names.Append(pair.Key);
                marks.Append(AddParameter(command, "v", i++, pair.Value));
            }
            command.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", tableName, names, marks);
            // Returns the number of rows inserted, which is 1 for this single-row INSERT.
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Updates the rows whose columns equal all the values in conditions.
        /// </summary>
        public static int Update(SQLiteCommand command, string tableName, Dictionary<string, object> values, Dictionary<string, object> conditions)
        {
            command.Parameters.Clear();
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("UPDATE {0} SET ", tableName);
            int i = 0;
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (i > 0)
                    sql.Append(", ");
                sql.AppendFormat("{0} = {1}", pair.Key, AddParameter(command, "v", i++, pair.Value));
            }
            // Conditions use the prefix c, so @c0 never clashes with the value @v0. With no
            // conditions, no WHERE is written and every row is updated.
            int j = 0;
            foreach (KeyValuePair<string, object> pair in conditions)
            {
                sql.Append(j == 0 ? " WHERE " : " AND ");
                sql.AppendFormat("{0} = {1}", pair.Key, AddParameter(command, "c", j++, pair.Value));
            }
            command.CommandText = sql.ToString();
            return command.ExecuteNonQuery();
        }

        public static int Update(SQLiteCommand command, string tableName, Dictionary<string, object> values, string conditionColumn, object conditionValue)
        {
            Dictionary<string, object> conditions = new Dictionary<string, object>();
            conditions.Add(conditionColumn, conditionValue);
            return Update(command, tableName, values, conditions);
        }

        /// <summary>
        /// Deletes the rows whose column holds one of the values; returns the count deleted.
        /// </summary>
        public static int Delete(SQLiteConnection connection, string tableName, string column, string[] values)
        {
            // Null or empty values return 0 without touching the database.
            if (values == null || values.Length == 0)
                return 0;
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                StringBuilder marks = new StringBuilder();
                for (int i = 0; i < values.Length; i++)
                {
                    if (i > 0)
                        marks.Append(", ");
                    // Each value gets its own parameter: { "x", "y" } gives "DELETE FROM t WHERE
                    // col IN (@v0, @v1)".
                    marks.Append(AddParameter(command, "v", i, values[i]));
                }
                command.CommandText = string.Format("DELETE FROM {0} WHERE {1} IN ({2})", tableName, column, marks);
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// SQL text deleting the rows whose column holds one of the values, for a batch run later;
        /// the values are quoted as SQL string literals.
        /// </summary>
        public static string GetDeleteCommandText(string tableName, string column, string[] values)
        {
            StringBuilder list = new StringBuilder();
            foreach (string value in values)
            {
                if (list.Length > 0)
                    list.Append(", ");
                // Single quotes are doubled and null becomes an empty literal, so O'Neil is
                // written as 'O''Neil'.
                list.Append('\'').Append((value ?? string.Empty).Replace("'", "''")).Append('\'');
            }
            return string.Format("DELETE FROM {0} WHERE {1} IN ({2})", tableName, column, list);
        }

        public static string GetDeleteAllCommandText(string tableName)
        {
            return string.Format("DELETE FROM {0}", tableName);
        }

        private static SQLiteCommand CreateCommand(SQLiteConnection connection, string commandText, SQLiteParameter[] parameters)
        {
            SQLiteCommand command = new SQLiteCommand(commandText, connection);
            // A null array can reach here when a caller passes null for the params argument.
            if (parameters != null)
                command.Parameters.AddRange(parameters);
            return command;
        }

        private static string AddParameter(SQLiteCommand command, string prefix, int index, object value)
        {
            // Prefix and index give names such as @v0 and @c1, unique within one command.
            string name = "@" + prefix + index;
            command.Parameters.AddWithValue(name, value);
            return name;
        }
    }
}
