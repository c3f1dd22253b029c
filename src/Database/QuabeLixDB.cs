using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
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

        /// <summary>
        /// The key the database gave to the last inserted row.
        /// </summary>
        public static int LastID;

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
                // The builder gives the adapter its INSERT, UPDATE and DELETE, with the values as parameters.
                new SqliteCommandBuilder(adapter);
                adapter.RowUpdated += adapter_RowUpdated;
                adapter.Update(curDataSet, name);
            }
        }

        private static void adapter_RowUpdated(object sender, RowUpdatedEventArgs e)
        {
            if (e.StatementType != StatementType.Insert || e.Status != UpdateStatus.Continue)
                return;
            using (var command = new SqliteCommand("SELECT last_insert_rowid()", connection))
                LastID = Convert.ToInt32(command.ExecuteScalar());
            DataColumn[] key = e.Row.Table.PrimaryKey;
            if (key.Length == 1 && key[0].AutoIncrement)
                e.Row[key[0]] = LastID;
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
