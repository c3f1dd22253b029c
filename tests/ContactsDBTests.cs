/*
 * Calls ContactsDB directly, without forms. Each test seeds rows with AddContact and Exec before
 * Open, then checks the outcome through ContactsDB reads or db.Exec counts.
 */
using System.Data;
using System.Linq;
using QuabeLix.Contacts.Enums;
using QuabeLix.Exceptions;
using Xunit;

namespace QuabeLix.Contacts.Tests
{
    public class ContactsDBTests
    {
        /// <summary>
        /// The phone 555-0101 gets type 3 and default true, which the read-back checks expect, and
        /// every email and phone gets -1 for its first two arguments.
        /// </summary>
        private static Contact NewContact()
        {
            var co = new Contact { FirstName = "Ann", LastName = "Smith" };
            co.Emails.Add(new ContactEmail(-1, -1, "ann@home.org", true));
            co.Emails.Add(new ContactEmail(-1, -1, "ann@work.org", false));
            co.Phones.Add(new ContactPhone(-1, -1, "555-0101", 3, true));
            return co;
        }

        [Fact]
        public void InsertedContactReadsBackFromTheReopenedFile()
        {
            var db = new TestDb();
            db.AddContact("Old", "One");
            db.Open();
            Contact co = NewContact();

            ContactsDB.InsertContact(co);

            // With Old One already stored, the inserted contact is expected to get ID 2, written
            // back into co.ID.
            Assert.Equal(2, co.ID);
            // Opening again before the reads makes them come from the reopened file, as the test
            // name says.
            db.Open();
            Contact read = ContactsDB.getContactInfo(co.ID);
            Assert.Equal("Smith", read.LastName);
            Assert.Equal(new[] { "ann@home.org", "ann@work.org" }, ContactsDB.getEmailsList(co.ID).Cast<DataRowView>().Select(r => r["CE_Email"]).ToArray());
            DataRowView phone = ContactsDB.getPhonesList(co.ID).Cast<DataRowView>().Single();
            ContactPhone stored = ContactsDB.getPhoneInfo(System.Convert.ToInt32(phone["CP_ID"]));
            Assert.Equal("555-0101", stored.Phone);
            Assert.Equal(3, stored.PhoneType);
            Assert.True(stored.Default);
        }

        [Fact]
        public void UpdateWithoutAnEmailDeletesIt()
        {
            var db = new TestDb().Open();
            Contact co = NewContact();
            ContactsDB.InsertContact(co);

            co.LastName = "Jones";
            co.Emails.RemoveAt(1);
            ContactsDB.UpdateContact(co);

            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContactEmails"));
            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContacts WHERE CO_LastName = 'Jones'"));
        }

        [Fact]
        public void UpdateOfAnUnknownContactIsRefused()
        {
            new TestDb().Open();
            // ID 42 does not exist in the empty file.
            Assert.Throws<InvalidIDException>(() => ContactsDB.UpdateContact(new Contact { ID = 42 }));
        }

        [Fact]
        public void DeleteIsRefusedWhileATeamRefersToTheContactAndHideKeepsItOutOfTheDialog()
        {
            var db = new TestDb();
            int kept = db.AddContact("Ann", "Smith");
            int free = db.AddContact("Bob", "Jones");
            db.Exec("INSERT INTO tblTeamContacts (TE_ID, CO_ID, CT_ID) VALUES (1, @p0, 'Coach')", kept);
            db.Open();

            // The tblTeamContacts row for kept makes delContact throw DependException. Hiding sets
            // CO_Deleted = 1, and free, with no such row, is removed outright, so the dialog's
            // grid must list neither.
            Assert.Throws<DependException>(() => ContactsDB.delContact(kept));
            ContactsDB.hideContact(kept);
            ContactsDB.delContact(free);

            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContacts WHERE CO_Deleted = 1"));
            Assert.Equal(0, db.Exec("SELECT COUNT(*) FROM tblContacts WHERE CO_ID = @p0", free));
            using (var dialog = new ContactsDialog())
                Assert.Empty(((DataView)dialog.Controls.OfType<GridContacts>().Single().DataSource).Cast<DataRowView>());
        }

        [Fact]
        public void RelationReadsGiveTheStoredType()
        {
            var db = new TestDb();
            int id = db.AddContact("Ann", "Smith");
            db.Exec("INSERT INTO tblTeamContacts (TE_ID, CO_ID, CT_ID) VALUES (7, @p0, 'Manager')", id);
            db.Exec("INSERT INTO tblPlayerContacts (PL_ID, CO_ID, CT_ID) VALUES (9, @p0, 'Mother')", id);
            db.Open();

            // CT_ID is stored as the text 'Manager' or 'Mother' and must read back as the matching
            // ContactsSubType.
            Assert.Equal(ContactsSubType.Manager, ContactsDB.getTeamContactInfo(id, 7).Type);
            Assert.Equal(ContactsSubType.Mother, ContactsDB.getPlayerContactInfo(id, 9).Type);
        }

        [Fact]
        public void WritesInsideATransactionReachTheFileAtClose()
        {
            var db = new TestDb();
            int id = db.AddContact("Ann", "Smith");
            db.Open();
            Contact before = NewContact(), first = NewContact(), second = NewContact();
            ContactsDB.InsertContact(before);
            // The file has given a key that it no longer holds.
            db.Exec("DELETE FROM tblContacts WHERE CO_ID = @p0", db.AddContact("Gone", "Away"));
            db.Open();

            ContactsDB.OpenTransaction();
            ContactsDB.hideContact(id);
            ContactsDB.UpdateContact(new Contact { ID = id, FirstName = "Anna", LastName = "Smith" });
            ContactsDB.InsertContact(first);
            ContactsDB.InsertContact(second);
            // None of the writes inside the transaction may be seen through db.Exec yet. After
            // CloseTransaction, the hide and the rename land on the same row.
            Assert.Equal(0, db.Exec("SELECT COUNT(*) FROM tblContacts WHERE CO_Deleted = 1 OR CO_FirstName = 'Anna'"));
            ContactsDB.CloseTransaction();

            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContacts WHERE CO_Deleted = 1 AND CO_FirstName = 'Anna'"));
            // Each inserted contact must own its two emails through a tblContacts row with its ID,
            // so IDs given inside the transaction must neither repeat before's ID nor point to the
            // key the file no longer holds.
            foreach (Contact co in new[] { before, first, second })
                Assert.Equal(2, db.Exec("SELECT COUNT(*) FROM tblContactEmails e JOIN tblContacts c ON c.CO_ID = e.CO_ID WHERE c.CO_ID = @p0", co.ID));
        }
    }
}
