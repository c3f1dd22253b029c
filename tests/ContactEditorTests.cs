/*
 * Drives the contact editor, frmContact, as a user would. Each test opens a TestDb, shows the form
 * for a Contact and a ContactsType, and finds controls by name to type text, write grid cells and
 * click buttons. It then checks DialogResult, error texts and database row counts from db.Exec.
 * Grid cells are written straight into the DataRow behind a row handle, so no mouse or keyboard
 * input is involved.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using QuabeLix.Contacts.Enums;
using Xunit;

namespace QuabeLix.Contacts.Tests
{
    public class ContactEditorTests
    {
        /// <summary>
        /// The cast expects a GridView, so a grid switched to another view type, such as a
        /// CardView, makes it throw InvalidCastException.
        /// </summary>
        private static GridView Grid(Form form, string name)
        {
            return (GridView)Screen.Find<GridControl>(form, name).MainView;
        }

        private static void Click(Form form, string name)
        {
            Screen.Find<SimpleButton>(form, name).PerformClick();
        }

        private static frmContact Show(Contact co, ContactsType type)
        {
            var form = new frmContact(co, type);
            form.Show();
            return form;
        }

        private static void Names(Form form, string first, string last)
        {
            Screen.Find<TextEdit>(form, "txtFirstName").Text = first;
            Screen.Find<TextEdit>(form, "txtLastName").Text = last;
        }

        /// <summary>
        /// The test never sets CE_Default, yet the check expects the only email to be stored with
        /// CE_Default = 1, and the saved ID to be in co.ID.
        /// </summary>
        [Fact]
        public void NewContactIsSavedWithItsEmailAndPhone()
        {
            var db = new TestDb().Open();
            var co = new Contact();
            frmContact form = Show(co, ContactsType.Global);
            Names(form, "Carl", "Berg");
            Click(form, "sbEmailsAdd");
            Grid(form, "gcEmails").GetDataRow(0)["CE_Email"] = "carl@berg.org";
            Click(form, "sbPhonesAdd");
            DataRow phone = Grid(form, "gcPhones").GetDataRow(0);
            phone["PT_ID"] = 3;
            phone["CP_Phone"] = "555-0199";

            Click(form, "sbSave");

            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContacts WHERE CO_ID = @p0 AND CO_FirstName = 'Carl'", co.ID));
            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContactEmails WHERE CO_ID = @p0 AND CE_Email = 'carl@berg.org' AND CE_Default = 1", co.ID));
            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContactPhones WHERE CO_ID = @p0 AND PT_ID = 3 AND CP_Phone = '555-0199'", co.ID));
        }
    
        [Fact]
        public void NewContactKeepsItsRowsWhenADetailTabKeepsTheEditorOpen()
        {
            var db = new TestDb().Open();
            var co = new Contact();
            frmContact form = Show(co, ContactsType.Global);
            // The extra tab page makes the first save leave the editor open, as the test name
            // says. The second save must then find the same single email row and not write it
            // again, which the final count of 1 checks.
            Screen.Find<XtraTabControl>(form, "xtraTabControlContact").TabPages.Add(new XtraTabPage());
            Names(form, "Carl", "Berg");
            Click(form, "sbEmailsAdd");
            Grid(form, "gcEmails").GetDataRow(0)["CE_Email"] = "carl@berg.org";

            Click(form, "sbSave");
            Assert.Equal(1, Grid(form, "gcEmails").RowCount);
            Click(form, "sbSave");

            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContactEmails WHERE CO_ID = @p0 AND CE_Email = 'carl@berg.org'", co.ID));
        }

        [Fact]
        public void NamesAreRequired()
        {
            var db = new TestDb().Open();
            frmContact form = Show(new Contact(), ContactsType.Global);
            // A last name of two spaces must count as missing: only txtLastName gets the Required
            // error, and the form stays open until Cancel, with tblContacts still empty.
            Names(form, "Carl", "  ");

            Click(form, "sbSave");

            Assert.Equal("", Screen.Find<TextEdit>(form, "txtFirstName").ErrorText);
            Assert.Equal(Contacts_Ressource.getStringValue("GLOBAL.Required"), Screen.Find<TextEdit>(form, "txtLastName").ErrorText);
            Assert.False(form.IsDisposed);
            Click(form, "sbCancel");
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            Assert.Equal(0, db.Exec("SELECT COUNT(*) FROM tblContacts"));
        }

        [Fact]
        public void RowsAreCheckedBeforeTheyAreLeft()
        {
            new TestDb().Open();
            frmContact form = Show(new Contact(), ContactsType.Global);
            GridView emails = Grid(form, "gcEmails");
            Click(form, "sbEmailsAdd");

            // Adding while the focused email row is blank is refused: the row count stays 1 and
            // the Required error is set on that row's CE_Email column.
            Click(form, "sbEmailsAdd");
            Assert.Equal(1, emails.RowCount);
            Assert.Equal(Contacts_Ressource.getStringValue("GLOBAL.Required"), emails.GetDataRow(0).GetColumnError("CE_Email"));
            emails.GetDataRow(0)["CE_Email"] = "carl@berg";
            Click(form, "sbEmailsAdd");
            Assert.Equal(1, emails.RowCount);
            Assert.Equal(Contacts_Ressource.getStringValue("GLOBAL.ValidEmail"), emails.GetDataRow(0).GetColumnError("CE_Email"));
            emails.GetDataRow(0)["CE_Email"] = "carl@berg.org";
            Click(form, "sbEmailsAdd");
            Assert.Equal(2, emails.RowCount);
            Assert.Equal(new object[] { true, false }, new[] { emails.GetDataRow(0)["CE_Default"], emails.GetDataRow(1)["CE_Default"] });

            GridView phones = Grid(form, "gcPhones");
            Click(form, "sbPhonesAdd");
            phones.GetDataRow(0)["CP_Phone"] = "555-0199";
            // A phone with a number but no PT_ID is refused the same way, with the error on PT_ID
            // only.
            Click(form, "sbPhonesAdd");
            Assert.Equal(1, phones.RowCount);
            Assert.Equal(Contacts_Ressource.getStringValue("GLOBAL.Required"), phones.GetDataRow(0).GetColumnError("PT_ID"));
            Assert.Equal("", phones.GetDataRow(0).GetColumnError("CP_Phone"));
            form.Dispose();
        }

        [Fact]
        public void TypeIsRequiredAndOfferedByKind()
        {
            new TestDb().Open();
            var co = new Contact();
            frmContact form = Show(co, ContactsType.Staff);
            Names(form, "Dan", "Coachman");
            var type = Screen.Find<LookUpEdit>(form, "lueType");
            // A Staff contact is offered the five staff types in alphabetical order, and a Player
            // contact, further down, the three parent types, with an existing Mother preselected.
            Assert.Equal(new[] { "Assistant coach", "Coach", "Manager", "Owner", "Secretary" }, type.Items.Cast<string>());

            Click(form, "sbSave");
            Assert.Equal(Contacts_Ressource.getStringValue("GLOBAL.Required"), type.ErrorText);
            // co.isNew() staying true shows that the refused save stored nothing. After "Coach" is
            // picked, the save maps the text to ContactsSubType.Coach.
            Assert.True(co.isNew());
            type.EditValue = "Coach";
            Click(form, "sbSave");
            Assert.Equal(ContactsSubType.Coach, co.Type);
            Assert.False(co.isNew());

            form = Show(new Contact { FirstName = "Eve", LastName = "Berg", Type = ContactsSubType.Mother }, ContactsType.Player);
            type = Screen.Find<LookUpEdit>(form, "lueType");
            Assert.Equal(new[] { "Father", "Mother", "Other parent" }, type.Items.Cast<string>());
            Assert.Equal("Mother", type.EditValue);
            form.Dispose();
        }

        [Fact]
        public void UpdateWritesAddedAndDeletedRows()
        {
            var db = new TestDb();
            int id = db.AddContact("Ann", "Smith");
            db.Exec("INSERT INTO tblContactEmails (CO_ID, CE_Email, CE_Default) VALUES (@p0, 'ann@home.org', 1), (@p0, 'ann@work.org', 0)", id);
            db.Open();
            frmContact form = Show(ContactsDB.getContactInfo(id), ContactsType.Global);
            GridView emails = Grid(form, "gcEmails");

            emails.FocusedRowHandle = 0;
            Screen.Answer(() => Click(form, "sbEmailsDel"), "Yes");
            Assert.Equal(true, emails.GetDataRow(0)["CE_Default"]);
            Click(form, "sbEmailsAdd");
            emails.GetDataRow(1)["CE_Email"] = "ann@club.org";
            Click(form, "sbEmailsDefault");
            Click(form, "sbSave");

            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(0, db.Exec("SELECT COUNT(*) FROM tblContactEmails WHERE CE_Email = 'ann@home.org'"));
            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContactEmails WHERE CE_Email = 'ann@work.org' AND CE_Default = 0"));
            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContactEmails WHERE CE_Email = 'ann@club.org' AND CE_Default = 1 AND CO_ID = @p0", id));
        }
    }
}
