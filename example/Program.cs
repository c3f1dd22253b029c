/*
 * Opens the database file named by the first argument, then shows a ContactManager filling a form,
 * set up from the optional view mode and relation ID. With no relation ID, reloading goes through
 * the control named gdContacts and its RefreshQuery. With a relation ID, the rows come from
 * StaffQuery in Staff mode or from PlayerQuery otherwise, and are set as the manager's DataSource.
 * Each added or changed contact is printed to the console and followed by a reload.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using QuabeLix.Contacts;
using QuabeLix.Contacts.Enums;
using QuabeLix.Database;

namespace ContactsExample
{
    /// <summary>
    /// Does the host program's part: opens the database, shows a contact list and prints its events.
    /// Usage: ContactsExample.exe database-file [Global|Staff|Player] [relation ID]
    /// </summary>
    public static class Program
    {
        /// <summary>A team's staff, or a player's contacts, in the columns of GridContacts.RefreshQuery plus the relation's type name.</summary>
        private const string StaffQuery = "SELECT c.CO_ID AS ID, c.CO_FirstName || ' ' || c.CO_LastName AS Name, t.TE_Name AS TeamName, 'Team Staff' AS Type, e.CE_Email, t.TE_ID AS TeamID, ct.CT_Name_en FROM tblTeamContacts r JOIN tblContacts c ON c.CO_ID = r.CO_ID JOIN tblTeams t ON t.TE_ID = r.TE_ID LEFT JOIN Query_ContactsDefaultEmails e ON e.CO_ID = c.CO_ID LEFT JOIN tblContactsType ct ON ct.CT_ID = r.CT_ID WHERE r.TE_ID = @id AND c.CO_Deleted = 0";
        /// <summary>
        /// A player in several teams would give one row per team; GROUP BY c.CO_ID keeps one row
        /// per contact, with SQLite taking the team columns from one of those rows.
        /// </summary>
        private const string PlayerQuery = "SELECT c.CO_ID AS ID, c.CO_FirstName || ' ' || c.CO_LastName AS Name, t.TE_Name AS TeamName, 'Player Contact' AS Type, e.CE_Email, t.TE_ID AS TeamID, ct.CT_Name_en FROM tblPlayerContacts r JOIN tblContacts c ON c.CO_ID = r.CO_ID LEFT JOIN tblTeams_Players tp ON tp.PL_ID = r.PL_ID LEFT JOIN tblTeams t ON t.TE_ID = tp.TE_ID LEFT JOIN Query_ContactsDefaultEmails e ON e.CO_ID = c.CO_ID LEFT JOIN tblContactsType ct ON ct.CT_ID = r.CT_ID WHERE r.PL_ID = @id AND c.CO_Deleted = 0 GROUP BY c.CO_ID";

        [STAThread]
        public static void Main(string[] args)
        {
            // With no arguments the usage goes to standard error and the process exits with code 2
            // before any file is opened.
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ContactsExample.exe <database file> [Global|Staff|Player] [relation ID]");
                Environment.Exit(2);
            }
            QuabeLixDB.Open(args[0]);

            var manager = new ContactManager { Dock = DockStyle.Fill };
            // The mode name is matched ignoring case, so "staff" gives ContactsType.Staff; a name
            // that is not in the enum makes Enum.Parse throw ArgumentException.
            manager.ViewMode = args.Length > 1 ? (ContactsType)Enum.Parse(typeof(ContactsType), args[1], true) : ContactsType.Global;
            // -1 stands for no relation; a third argument that is not a number makes int.Parse
            // throw FormatException.
            manager.ContactRelationID = args.Length > 2 ? int.Parse(args[2]) : -1;
            Action reload = () => ((GridContacts)manager.Controls["gdContacts"]).RefreshQuery();
            if (manager.ContactRelationID != -1)
            {
                // Every mode other than Staff, Global included, runs PlayerQuery.
                string query = manager.ViewMode == ContactsType.Staff ? StaffQuery : PlayerQuery;
                // The reload is replaced, so the contact events below re-run the relation query
                // instead of the grid's own refresh.
                reload = () => manager.DataSource = Relation(args[0], query, manager.ContactRelationID);
                reload();
            }
            bool deleted = false;
            manager.ContactAdded += co => { Print("ContactAdded", co); reload(); };
            manager.ContactChanged += co => { Print("ContactChanged", co); reload(); };
            manager.ContactDeleted += id => { Console.WriteLine("ContactDeleted " + id); deleted = true; };
            // The control tells of a deletion before it deletes or hides the contact: the list is
            // read again once its Delete button has done its work.
            manager.Controls.Find("sbDelContact", true)[0].Click += delegate { if (deleted) reload(); deleted = false; };

            var form = new Form { Text = "Contacts", Width = 640, Height = 480 };
            form.Controls.Add(manager);
            Application.Run(form);
        }

        private static DataTable Relation(string fileName, string query, int relationID)
        {
            var table = new DataTable();
            // Each call opens its own connection to the file, so it reads what has been written to
            // the file rather than QuabeLixDB's in-memory data set.
            using (var connection = new SqliteConnection("Data Source=" + fileName))
            using (var adapter = new SqliteDataAdapter(query, connection))
            {
                // The ID is bound as @id, so an ID of 7 selects the relations whose TE_ID or PL_ID
                // is 7.
                adapter.SelectCommand.Parameters.AddWithValue("@id", relationID);
                adapter.Fill(table);
            }
            return table;
        }

        private static void Print(string name, Contact co)
        {
            // Type is written with its ContactsSubType enum name.
            Console.WriteLine(name + " " + co.ID + " " + co.FirstName + " " + co.LastName + " " + co.Type);
        }
    }
}
