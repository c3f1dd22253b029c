using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace QuabeLix.Database
{
    /// <summary>
    /// The program's data layer over an SQLite file: one shared data set holding every table,
    /// written back table by table.
    /// </summary>
    public class QuabeLixDB
    {
        private static SqliteConnection connection;

        /// <summary>
        /// Every table of the open file, with the primary keys, auto-numbers and defaults it declares.
        /// </summary>
        public static DataSet curDataSet;

        public static void Open(string fileName)
        {
            if (connection != null)
                connection.Close();
            connection = new SqliteConnection("Data Source=" + fileName);
            connection.Open();

            var names = new List<string>();
            using (var command = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%'", connection))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                    names.Add(reader.GetString(0));

            curDataSet = new DataSet("QuabeLix");
            foreach (string name in names)
            {
                var adapter = new SqliteDataAdapter("SELECT * FROM [" + name + "]", connection);
                adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                adapter.Fill(curDataSet, name);

                // New rows take the defaults the file declares, as the file would give them.
                using (var command = new SqliteCommand("PRAGMA table_info([" + name + "])", connection))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        if (!reader.IsDBNull(4))
                        {
                            DataColumn column = curDataSet.Tables[name].Columns[reader.GetString(1)];
                            using (var value = new SqliteCommand("SELECT " + reader.GetString(4), connection))
                                column.DefaultValue = Convert.ChangeType(value.ExecuteScalar(), column.DataType);
                        }
            }
        }

        /// <summary>
        /// Writes the pending changes of the named tables to the file, in the given order.
        /// </summary>
        public static void updateTables(string[] names)
        {
            foreach (string name in names)
            {
                var adapter = new SqliteDataAdapter("SELECT * FROM [" + name + "]", connection);
                // A row goes in with all its columns, its key too: rows written before it may refer to
                // the key the data set gave it. The builder gives the UPDATE and DELETE.
                string[] columns = curDataSet.Tables[name].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
                string insert = "INSERT INTO [" + name + "] ([" + string.Join("], [", columns) + "]) VALUES (@" + string.Join(", @", columns) + ")";
                adapter.InsertCommand = new SqliteCommand(insert, connection);
                foreach (string column in columns)
                    adapter.InsertCommand.Parameters.Add(new SqliteParameter("@" + column) { SourceColumn = column });
                new SqliteCommandBuilder(adapter);
                adapter.Update(curDataSet, name);
            }
        }

        /// <summary>
        /// Runs a query and returns its result in a new data set. Access joins text with &amp;,
        /// where SQLite's &amp; is bitwise: each &amp; outside a quoted literal is handed on as ||.
        /// </summary>
        public static DataSet SelectStatement(string sql)
        {
            var text = new StringBuilder();
            bool quoted = false;
            foreach (char c in sql)
            {
                if (c == '\'')
                    quoted = !quoted;
                if (c == '&' && !quoted)
                    text.Append("||");
                else
                    text.Append(c);
            }
            var result = new DataSet();
            new SqliteDataAdapter(text.ToString(), connection).Fill(result);
            return result;
        }
    }
}
