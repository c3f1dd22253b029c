/*
 * Tests the contact grid, GridContacts, and the pick dialog, frmContactsDialog, over the League
 * data. League fills and opens a TestDb, Host puts a control in a shown form, View gets its
 * GridView, and Shown reads one field of every row shown. The checks therefore compare row values
 * as strings, in the order the rows are shown.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using QuabeLix.Contacts.Enums;
using QuabeLix.Database;
using Xunit;

namespace QuabeLix.Contacts.Tests
{
    public class PickerAndGridTests
    {
        /// <summary>
        /// Teams Eagles (1), Hawks (2) and a deleted one (3); Ann (1) tied to nothing, Bob (2) a player
        /// of the Eagles, Carol (3) his mother, Dan (4) staff of both teams, Hidden (5) hidden, Ed (6)
        /// staff of the deleted team only.
        /// </summary>
        internal static TestDb League()
        {
            var db = new TestDb();
            db.Exec("INSERT INTO tblTeams (TE_Name, TE_Deleted) VALUES ('Eagles', 0), ('Hawks', 0), ('Old', 1)");
            foreach (string name in new[] { "Ann Smith", "Bob Jones", "Carol Jones", "Dan Coach", "Hidden Guy", "Ed Old" })
                db.AddContact(name.Split(' ')[0], name.Split(' ')[1]);
            db.Exec("UPDATE tblContacts SET CO_Deleted = 1 WHERE CO_ID = 5");
            db.Exec("INSERT INTO tblPlayers VALUES (2); INSERT INTO tblTeams_Players VALUES (1, 2)");
            db.Exec("INSERT INTO tblPlayerContacts VALUES (2, 3, 'Mother')");
            db.Exec("INSERT INTO tblTeamContacts VALUES (1, 4, 'Coach'), (2, 4, 'Manager'), (3, 6, 'Owner')");
            db.Exec("INSERT INTO tblContactEmails (CO_ID, CE_Email, CE_Default) VALUES (4, 'dan@club.org', 1), (4, 'dan@home.org', 0)");
            return db.Open();
        }

        internal static Form Host(Control control)
        {
            var form = new Form();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            return form;
        }

        internal static GridView View(Control grid)
        {
            return (GridView)Screen.Find<GridControl>(grid, "gcContacts").MainView;
        }

        internal static string[] Shown(GridView view, string field)
        {
            // Row handles run from 0 to RowCount - 1 in the order shown, and each value becomes a
            // string, so IDs compare as "4", not 4.
            return Enumerable.Range(0, view.RowCount).Select(i => view.GetDataRow(i)[field].ToString()).ToArray();
        }

        [Fact]
        public void GridListsEachContactOncePerTeamAndKind()
        {
            League();
            var grid = new GridContacts();
            Form form = Host(grid);
            GridView view = View(grid);

            string[] rows = Enumerable.Range(0, view.RowCount).Select(i => string.Join("|", view.GetDataRow(i).ItemArray)).ToArray();
            // Joined with |, each row gives ID, Name, TeamName, Type, Email and TeamID. Ann shows
            // as *Globals with TeamID -1, and Dan has one row per team with his default email.
            // Hidden (5) and Ed (6), whose only team is deleted, are left out.
            Assert.Equal(new[] { "1|Ann Smith|*Globals|Others||-1", "2|Bob Jones|Eagles|Player||1", "3|Carol Jones|Eagles|Player Contact||1",
                "4|Dan Coach|Eagles|Team Staff|dan@club.org|1", "4|Dan Coach|Hawks|Team Staff|dan@club.org|2" }, rows.OrderBy(r => r));
            // The rows are ordered by TeamName, ordinal, so "*Globals" comes first: '*' is 42,
            // below 'E' at 69.
            Assert.Equal(Shown(view, "TeamName").OrderBy(t => t, System.StringComparer.Ordinal), Shown(view, "TeamName"));

            grid.ViewMode = GridContactMode.Group;
            Assert.Equal(new[] { "Others", "Player", "Player Contact", "Team Staff", "Team Staff" }, Shown(view, "Type"));
            // Card mode swaps the MainView for a CardView, and the fifth card must be Dan's Hawks
            // row, IDs 4 and 2.
            grid.ViewMode = GridContactMode.Card;
            var cards = Assert.IsType<CardView>(Screen.Find<GridControl>(grid, "gcContacts").MainView);
            cards.FocusedRowHandle = 4;
            Assert.Equal(new[] { 4, 2 }, new[] { grid.CurrentContactID, grid.CurrentTeamID });
            form.Dispose();
        }

        [Fact]
        public void GridGivesTheFocusedRowsIDsAndFiltersAndPassesOnEvents()
        {
            League();
            var grid = new GridContacts();
            Form form = Host(grid);
            GridView view = View(grid);
            int focusChanges = 0, doubleClicks = 0;
            grid.FocusedRowChanged += delegate { focusChanges++; };
            grid.Contact_DoubleClick += delegate { doubleClicks++; };

            view.FocusedRowHandle = Shown(view, "TeamName").ToList().IndexOf("Hawks");
            Assert.Equal(new[] { 4, 2 }, new[] { grid.CurrentContactID, grid.CurrentTeamID });
            Assert.Equal(1, focusChanges);
            // OnMouseDown is protected, so reflection calls it on the inner DataGridView, two
            // pixels inside cell (1, 0). The first call has a click count of 2 and the second 1,
            // and only one double click may be counted.
            DataGridView cells = Screen.Find<GridControl>(grid, "gcContacts").Controls.OfType<DataGridView>().Single();
            var onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            System.Drawing.Rectangle cell = cells.GetCellDisplayRectangle(1, 0, false);
            onMouseDown.Invoke(cells, new object[] { new MouseEventArgs(MouseButtons.Left, 2, cell.X + 2, cell.Y + 2, 0) });
            onMouseDown.Invoke(cells, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
            Assert.Equal(1, doubleClicks);

            grid.Filter = "Name LIKE 'A%'";
            // Only Ann matches, giving her ID and the *Globals TeamID of -1. With no row left,
            // both IDs are -1 and nothing is selected.
            Assert.Equal(new[] { 1, -1 }, new[] { grid.CurrentContactID, grid.CurrentTeamID });
            grid.Filter = "Name = 'Nobody'";
            Assert.Equal(new[] { -1, -1 }, new[] { grid.CurrentContactID, grid.CurrentTeamID });
            Assert.False(grid.isSelected());

            // A table bound straight to DataSource gives TeamID as the text '-1', and
            // CurrentContactID still reads 7 from it.
            grid.DataSource = QuabeLixDB.SelectStatement("SELECT 7 AS ID, 'Zoe' AS Name, '*Globals' AS TeamName, '-1' AS TeamID").Tables[0];
            Assert.Equal(7, grid.CurrentContactID);
            form.Dispose();
        }

        [Fact]
        public void AmpersandJoinsTextButStaysInsideALiteral()
        {
            new TestDb().Open();
            // The & between literals joins them, while the & inside 'A & B' stays as text, giving
            // "A & B|C".
            Assert.Equal("A & B|C", QuabeLixDB.SelectStatement("SELECT 'A & B' & '|' & 'C' AS x").Tables[0].Rows[0]["x"]);
        }

        [Fact]
        public void DialogListsByFilterModeAndGivesThePickedID()
        {
            League();
            var dialog = new frmContactsDialog();
            dialog.Show();
            GridView view = View(dialog);
            // Controls.Find with false searches only the direct children for contactsDialog.
            // enabled joins the texts of the enabled toolbar buttons in toolbar order.
            ToolStrip bar = dialog.Controls.Find("contactsDialog", false).Single().Controls.OfType<ToolStrip>().Single();
            System.Func<string> enabled = () => string.Join(",", bar.Items.OfType<ToolStripButton>().Where(b => b.Enabled).Select(b => b.Text));
            SimpleButton ok = Screen.Find<SimpleButton>(dialog, "sbOK");

            // Unlike the grid, the dialog lists Dan once and keeps Ed, while Hidden (5) stays out.
            Assert.Equal(new[] { "1", "2", "3", "4", "6" }, Shown(view, "ID").OrderBy(id => id));
            dialog.FilterMode = ContactDialogFilterMode.Player;
            // Each single filter mode leaves only its own toolbar button enabled, Global leaving
            // "All", while All enables all four.
            Assert.Equal("Players", enabled());
            Assert.Equal(new[] { "2" }, Shown(view, "ID"));
            dialog.FilterMode = ContactDialogFilterMode.Team_Contact;
            Assert.Equal("Staff", enabled());
            Assert.Equal(new[] { "4", "4" }, Shown(view, "ID"));
            dialog.FilterMode = ContactDialogFilterMode.Global;
            Assert.Equal("All", enabled());
            dialog.FilterMode = ContactDialogFilterMode.Player_Contact;
            Assert.Equal("Player Contact", enabled());
            Assert.Equal(new[] { "3" }, Shown(view, "ID"));
            dialog.FilterMode = ContactDialogFilterMode.All;
            Assert.Equal("All,Players,Player Contact,Staff", enabled());

            dialog.Filter = "Name LIKE 'D%'";
            Assert.Equal(new[] { "4" }, Shown(view, "ID"));
            bar.Items.OfType<ToolStripButton>().Single(b => b.Text == "Staff").PerformClick();
            // Clicking Staff on the one row left for Dan lists his two team rows, and OK is
            // enabled with CurrentID 4.
            Assert.Equal(new[] { "Eagles", "Hawks" }, Shown(view, "TeamName"));
            Assert.True(ok.Enabled);
            Assert.Equal(4, dialog.CurrentID);

            dialog.Filter = "Name LIKE 'X%'";
            // With no row shown, OK is disabled and CurrentID is -1. Clearing the filter lets OK
            // close the dialog with DialogResult.OK.
            Assert.False(ok.Enabled);
            Assert.Equal(-1, dialog.CurrentID);
            dialog.Filter = "";
            ok.PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
        }
    }
}
