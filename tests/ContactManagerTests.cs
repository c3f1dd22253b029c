/*
 * Tests ContactManager hosted in a plain form, reusing League, Host, View and Shown from
 * PickerAndGridTests through the static using. Its buttons are clicked through Screen.Answer
 * together with the answers or the editor action the test supplies.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;
using static QuabeLix.Contacts.Tests.PickerAndGridTests;

namespace QuabeLix.Contacts.Tests
{
    public class ContactManagerTests
    {
        [Fact]
        public void DeleteIsRefusedForAReferredContactWhichIsHiddenInstead()
        {
            TestDb db = League();
            var manager = new ContactManager();
            Form form = Host(manager);
            GridView view = View(manager);
            int deleted = -1;
            manager.ContactDeleted += id => deleted = id;
            SimpleButton delete = Screen.Find<SimpleButton>(manager, "sbDelContact");

            // Dan, ID 4, is tied to teams, so after two "Yes" answers ContactDeleted still reports
            // 4 but his row stays with CO_Deleted = 1. Ann, ID 1, is tied to nothing and is
            // removed after one.
            view.FocusedRowHandle = Shown(view, "ID").ToList().IndexOf("4");
            Screen.Answer(delete.PerformClick, "Yes", "Yes");
            Assert.Equal(4, deleted);
            Assert.Equal(1, db.Exec("SELECT CO_Deleted FROM tblContacts WHERE CO_ID = 4"));

            view.FocusedRowHandle = Shown(view, "ID").ToList().IndexOf("1");
            Screen.Answer(delete.PerformClick, "Yes");
            Assert.Equal(0, db.Exec("SELECT COUNT(*) FROM tblContacts WHERE CO_ID = 1"));
            form.Dispose();
        }

        [Fact]
        public void NewSavesThroughTheEditorAndRaisesContactAdded()
        {
            TestDb db = new TestDb().Open();
            var manager = new ContactManager { ViewMode = Enums.ContactsType.Global };
            Form form = Host(manager);
            Contact added = null;
            manager.ContactAdded += co => added = co;

            // The action fills the names in the editor form, and "sbSave" names its save button.
            // ContactAdded must then give the saved contact with its new ID.
            Screen.Answer(Screen.Find<SimpleButton>(manager, "sbNewContact").PerformClick, (System.Action<Form>)(editor =>
            {
                Screen.Find<TextEdit>(editor, "txtFirstName").Text = "Carl";
                Screen.Find<TextEdit>(editor, "txtLastName").Text = "Berg";
            }), "sbSave");

            Assert.Equal("Carl", added.FirstName);
            Assert.Equal(1, db.Exec("SELECT COUNT(*) FROM tblContacts WHERE CO_ID = @p0 AND CO_LastName = 'Berg'", added.ID));
            form.Dispose();
        }
    }
}
