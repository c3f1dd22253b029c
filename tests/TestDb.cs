using System;
using System.IO;
using Mono.Data.Sqlite;
using QuabeLix.Contacts;
using QuabeLix.Database;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuabeLix.Contacts.Tests
{
    /// <summary>A database made from the schema in a temporary folder.</summary>
    public class TestDb
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "contacts-" + Guid.NewGuid() + ".db");

        public TestDb()
        {
            Exec(File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuabeLix.sql")));
        }

        /// <summary>Runs SQL on the file itself; values go in as @p0, @p1...</summary>
        public long Exec(string sql, params object[] values)
        {
            using (var connection = new SqliteConnection("Data Source=" + Path))
            {
                connection.Open();
                var command = new SqliteCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                object result = command.ExecuteScalar();
                return result == null || result is DBNull ? 0 : Convert.ToInt64(result);
            }
        }

        /// <summary>Adds a contact to the file and returns its ID.</summary>
        public int AddContact(string first, string last)
        {
            return (int)Exec("INSERT INTO tblContacts (CO_FirstName, CO_LastName) VALUES (@p0, @p1); SELECT last_insert_rowid()", first, last);
        }

        /// <summary>Opens the file as the program does.</summary>
        public TestDb Open()
        {
            QuabeLixDB.Open(Path);
            ContactsDB.ResetDB();
            return this;
        }
    }
}
