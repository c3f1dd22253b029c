using System;
using System.Windows.Forms;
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
        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ContactsExample.exe <database file> [Global|Staff|Player] [relation ID]");
                Environment.Exit(2);
            }
            QuabeLixDB.Open(args[0]);

            var manager = new ContactManager { Dock = DockStyle.Fill };
            manager.ViewMode = args.Length > 1 ? (ContactsType)Enum.Parse(typeof(ContactsType), args[1], true) : ContactsType.Global;
            manager.ContactRelationID = args.Length > 2 ? int.Parse(args[2]) : -1;
            manager.ContactAdded += co => Print("ContactAdded", co);
            manager.ContactChanged += co => Print("ContactChanged", co);
            manager.ContactDeleted += id => Console.WriteLine("ContactDeleted " + id);

            var form = new Form { Text = "Contacts", Width = 640, Height = 480 };
            form.Controls.Add(manager);
            Application.Run(form);
        }

        private static void Print(string name, Contact co)
        {
            Console.WriteLine(name + " " + co.ID + " " + co.FirstName + " " + co.LastName + " " + co.Type);
        }
    }
}
