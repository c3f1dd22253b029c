/*
 * A user control that loads contacts from the database into a DevExpress grid control, which can
 * switch between a grouped grid view and a card view. Outside design mode, the constructor runs
 * RefreshQuery. RefreshQuery unions four queries (player contacts, team staff, players, and
 * contacts linked to none of these) into one DataView sorted by team name, then binds it. ViewMode
 * swaps the main view, and CurrentContactID, CurrentTeamID and isSelected read from whichever view
 * is shown. Filter sets a row filter on the bound DataView, while focus changes and left double
 * clicks are re-raised as the control's own events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.Utils;

using System.Data;
using QuabeLix.Database;
using QuabeLix.Contacts.Enums;

namespace QuabeLix.Contacts
{
    /// <summary>
    /// Summary description for GridContacts.
    /// </summary>
    public class GridContacts : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Holds both gvContacts and cvContacts in its ViewCollection; MainView decides which one
        /// is shown and which one the ID properties read.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gcContacts;
        private DevExpress.XtraGrid.Views.Grid.GridView gvContacts;
        private DevExpress.XtraGrid.Views.Card.CardView cvContacts;
        /// <summary>
        /// Has no caption and is never made visible in the grid; with GroupCount 1 and an ascending
        /// sort on it, it is the default group column.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gcTeamName;
        private DevExpress.XtraGrid.Columns.GridColumn gcType;
        private DevExpress.XtraGrid.Columns.GridColumn gcTitle;
        private DevExpress.XtraGrid.Columns.GridColumn gcEmail;
        private System.ComponentModel.Container components;
        private DevExpress.XtraGrid.Columns.GridColumn gcName;
        private DevExpress.XtraGrid.Columns.GridColumn gcCardName;
        private DevExpress.XtraGrid.Columns.GridColumn gcCardEmail;

        #region Events
        /// <summary>
        /// Wired only to gvContacts, so focus moves in the card view do not raise it; sender is the
        /// GridView and the arguments pass through unchanged.
        /// </summary>
        public event DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler FocusedRowChanged;
        /// <summary>
        /// Raised from MouseDown anywhere on the grid control, including group rows and empty
        /// space, so CurrentContactID may be -1 when handlers run.
        /// </summary>
        public event EventHandler Contact_DoubleClick;
        #endregion

        public GridContacts()
        {
            InitializeComponent();
            // Skipping the query in design mode keeps the designer from running the database call
            // when the control is placed on a form.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime) { RefreshQuery(); }
        }

        #region Methods & Properties
        /// <summary>
        /// Write-only. Card only swaps the main view and leaves the grid columns as they are. Team
        /// hides Type and groups by TeamName, while Group hides TeamName and groups by Type.
        /// </summary>
        public GridContactMode ViewMode
        {
            set
            {
                // The card view has only the Name and CE_Email fields, so team and type are not
                // shown in this mode.
                if (value == GridContactMode.Card) { gcContacts.MainView = cvContacts; }
                else
                {
                    gcContacts.MainView = gvContacts;
                    switch (value)
                    {
                        case GridContactMode.Team:
                            gcType.Visible = false;
                            // The other column is ungrouped with -1 before this one takes group
                            // level 0, so only one group level is active at a time.
                            gcType.GroupIndex = -1;
                            gcTeamName.GroupIndex = 0;
                            break;
                        case GridContactMode.Group:
                            gcTeamName.Visible = false;
                            gcTeamName.GroupIndex = -1;
                            gcType.GroupIndex = 0;
                            break;
                    }
                }
            }
        }

        public void RefreshQuery()
        {
            // UNION merges the four result sets and drops duplicate rows. Rows of type Player
            // carry PL_ID as ID and take their name from the tblContacts row whose CO_ID equals
            // that PL_ID. Rows of type Others are contacts absent from player contacts, team
            // contacts and team players; they get TeamName '*Globals' and TeamID '-1'. Deleted
            // contacts and deleted teams are excluded throughout.
            DataSet ds = QuabeLixDB.SelectStatement("SELECT tblContacts.CO_ID AS ID, tblContacts.CO_FirstName & ' ' & tblContacts.CO_LastName AS Name, tblTeams.TE_Name AS TeamName, 'Player Contact' AS Type, Query_ContactsDefaultEmails.CE_Email, tblTeams.TE_ID as TeamID FROM (tblTeams INNER JOIN ((tblPlayers INNER JOIN tblTeams_Players ON tblPlayers.PL_ID = tblTeams_Players.PL_ID) INNER JOIN (tblContacts INNER JOIN tblPlayerContacts ON tblContacts.CO_ID = tblPlayerContacts.CO_ID) ON tblPlayers.PL_ID = tblPlayerContacts.PL_ID) ON tblTeams.TE_ID = tblTeams_Players.TE_ID) LEFT JOIN Query_ContactsDefaultEmails ON tblContacts.CO_ID = Query_ContactsDefaultEmails.CO_ID WHERE (CO_Deleted=FALSE) AND (TE_Deleted=false) union SELECT tblContacts.CO_ID AS ID, tblContacts.CO_FirstName & ' ' & tblContacts.CO_LastName AS Name, tblTeams.TE_Name AS TeamName, 'Team Staff' AS Type, Query_ContactsDefaultEmails.CE_Email, tblTeams.TE_ID as TeamID FROM (tblTeams INNER JOIN (tblContacts INNER JOIN tblTeamContacts ON tblContacts.CO_ID = tblTeamContacts.CO_ID) ON tblTeams.TE_ID = tblTeamContacts.TE_ID) LEFT JOIN Query_ContactsDefaultEmails ON tblContacts.CO_ID = Query_ContactsDefaultEmails.CO_ID WHERE (CO_Deleted=FALSE) AND (TE_Deleted=false) union SELECT tblPlayers.PL_ID AS ID, [CO_FirstName] & ' ' & [CO_LastName] AS Name, tblTeams.TE_Name AS TeamName, 'Player' AS Type, Query_ContactsDefaultEmails.CE_Email, tblTeams.TE_ID as TeamID FROM (tblTeams INNER JOIN (tblContacts INNER JOIN (tblPlayers INNER JOIN tblTeams_Players ON tblPlayers.PL_ID = tblTeams_Players.PL_ID) ON tblContacts.CO_ID = tblPlayers.PL_ID) ON tblTeams.TE_ID = tblTeams_Players.TE_ID) LEFT JOIN Query_ContactsDefaultEmails ON tblContacts.CO_ID = Query_ContactsDefaultEmails.CO_ID WHERE (CO_Deleted=FALSE) AND (TE_Deleted=false) union SELECT tblContacts.CO_ID AS ID, tblContacts.CO_FirstName & ' ' & tblContacts.CO_LastName AS Name, '*Globals' AS TeamName, 'Others' AS Type, Query_ContactsDefaultEmails.CE_Email, '-1' as TeamID FROM tblContacts LEFT JOIN Query_ContactsDefaultEmails ON tblContacts.CO_ID = Query_ContactsDefaultEmails.CO_ID WHERE (CO_Deleted=FALSE) AND (((tblContacts.CO_ID) Not In (SELECT tblPlayerContacts.CO_ID FROM tblPlayerContacts))) AND (((tblContacts.CO_ID) Not In (SELECT tblTeamContacts.CO_ID FROM tblTeamContacts))) AND (((tblContacts.CO_ID) Not In (SELECT tblTeams_Players.PL_ID FROM tblTeams_Players)))");
            DataView dv = new DataView(ds.Tables[0]);
            dv.Sort = "TeamName";
            // A new DataView replaces the old one, so any RowFilter set through Filter is lost;
            // Filter must be set again after each refresh.
            gcContacts.DataSource = dv;
        }

        public bool isSelected()
        {
            // Looks at the view shown: the grid's rows or the cards.
            return (((ColumnView)gcContacts.MainView).SelectedRowsCount > 0);
        }
        #endregion

        #region Dispose and Initialize Component
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the components container is released here; base.Dispose then disposes the
            // control and its child controls, including gcContacts.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gcContacts = new DevExpress.XtraGrid.GridControl();
            this.gvContacts = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcTitle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcTeamName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcEmail = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cvContacts = new DevExpress.XtraGrid.Views.Card.CardView();
            this.gcCardName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCardEmail = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gcContacts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvContacts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvContacts)).BeginInit();
            this.SuspendLayout();
            // 
            // gcContacts
            // 
            this.gcContacts.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // gcContacts.EmbeddedNavigator
            // 
            this.gcContacts.EmbeddedNavigator.Name = "";
            this.gcContacts.Location = new System.Drawing.Point(0, 0);
            this.gcContacts.MainView = this.gvContacts;
            this.gcContacts.Name = "gcContacts";
            this.gcContacts.Size = new System.Drawing.Size(360, 200);
            this.gcContacts.TabIndex = 0;
            this.gcContacts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvContacts,
            this.cvContacts});
            this.gcContacts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gcContacts_MouseDown);
            // 
            // gvContacts
            // 
            this.gvContacts.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcTitle,
            this.gcName,
            this.gcTeamName,
            this.gcEmail,
            this.gcType});
            this.gvContacts.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gvContacts.GridControl = this.gcContacts;
            this.gvContacts.GroupCount = 1;
            this.gvContacts.GroupFormat = "{0} [#image]{1} {2}";
            this.gvContacts.Name = "gvContacts";
            this.gvContacts.OptionsBehavior.Editable = false;
            this.gvContacts.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvContacts.OptionsView.ShowDetailButtons = false;
            this.gvContacts.OptionsView.ShowFilterPanel = false;
            this.gvContacts.OptionsView.ShowGroupPanel = false;
            this.gvContacts.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.gvContacts.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gcTeamName, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gvContacts.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvContacts_FocusedRowChanged);
            // 
            // gcTitle
            // 
            this.gcTitle.Caption = "Title";
            this.gcTitle.FieldName = "CT_Name_en";
            this.gcTitle.Name = "gcTitle";
            this.gcTitle.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.gcTitle.Visible = true;
            this.gcTitle.VisibleIndex = 0;
            // 
            // gcName
            // 
            this.gcName.Caption = "Name";
            this.gcName.FieldName = "Name";
            this.gcName.Name = "gcName";
            this.gcName.Visible = true;
            this.gcName.VisibleIndex = 1;
            // 
            // gcTeamName
            // 
            this.gcTeamName.FieldName = "TeamName";
            this.gcTeamName.Name = "gcTeamName";
            // 
            // gcEmail
            // 
            this.gcEmail.Caption = "Email";
            this.gcEmail.FieldName = "CE_Email";
            this.gcEmail.Name = "gcEmail";
            this.gcEmail.Visible = true;
            this.gcEmail.VisibleIndex = 2;
            // 
            // gcType
            // 
            this.gcType.Caption = "Type";
            this.gcType.FieldName = "Type";
            this.gcType.Name = "gcType";
            // 
            // cvContacts
            // 
            this.cvContacts.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcCardName,
            this.gcCardEmail});
            this.cvContacts.FocusedCardTopFieldIndex = 0;
            this.cvContacts.GridControl = this.gcContacts;
            this.cvContacts.Name = "cvContacts";
            this.cvContacts.OptionsBehavior.Editable = false;
            this.cvContacts.OptionsView.ShowCardCaption = false;
            this.cvContacts.OptionsView.ShowCardExpandButton = false;
            this.cvContacts.OptionsView.ShowFilterPanel = false;
            this.cvContacts.OptionsView.ShowQuickCustomizeButton = false;
            this.cvContacts.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.cvContacts.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            // 
            // gcCardName
            // 
            this.gcCardName.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gcCardName.AppearanceHeader.Options.UseFont = true;
            this.gcCardName.Caption = "Name";
            this.gcCardName.FieldName = "Name";
            this.gcCardName.Name = "gcCardName";
            this.gcCardName.Visible = true;
            this.gcCardName.VisibleIndex = 0;
            // 
            // gcCardEmail
            // 
            this.gcCardEmail.Caption = "Email";
            this.gcCardEmail.FieldName = "CE_Email";
            this.gcCardEmail.Name = "gcCardEmail";
            this.gcCardEmail.Visible = true;
            this.gcCardEmail.VisibleIndex = 1;
            // 
            // GridContacts
            // 
            this.Controls.Add(this.gcContacts);
            this.Name = "GridContacts";
            this.Size = new System.Drawing.Size(360, 200);
            ((System.ComponentModel.ISupportInitialize)(this.gcContacts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvContacts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvContacts)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        private void gvContacts_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (FocusedRowChanged != null) FocusedRowChanged(sender, e);
        }

        private void gcContacts_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicks greater than 1 marks the second press of a double click; a left single click
            // or any right click does not raise the event.
            if (e.Clicks > 1 && e.Button == MouseButtons.Left && Contact_DoubleClick != null)
                Contact_DoubleClick(sender, e);
        }

        #region Methods & Properties
        /// <summary>
        /// The ID text is parsed to int, so for Player rows this returns the player's PL_ID rather
        /// than a contact-link ID.
        /// </summary>
        public int CurrentContactID
        {
            get
            {
                // Negative handles are group rows or no focus; -1 is returned then, so callers
                // must check before use. The focus is read from the view shown, grid or cards.
                ColumnView view = (ColumnView)gcContacts.MainView;
                if (view.FocusedRowHandle >= 0)
                { return System.Int32.Parse(view.GetDataRow(view.FocusedRowHandle)["ID"].ToString()); }
                else return -1;
            }
        }
        /// <summary>
        /// Global rows carry the string '-1', which parses to -1, so a focused global contact and
        /// no focus both give -1.
        /// </summary>
        public int CurrentTeamID
        {
            get
            {
                ColumnView view = (ColumnView)gcContacts.MainView;
                if (view.FocusedRowHandle >= 0)
                { return System.Int32.Parse(view.GetDataRow(view.FocusedRowHandle)["TeamID"].ToString()); }
                else return -1;
            }
        }

        /// <summary>
        /// Setting a source that is not a DataView makes later Filter assignments do nothing.
        /// </summary>
        public object DataSource
        {
            get { return gcContacts.DataSource; }
            set { gcContacts.DataSource = value; }
        }

        /// <summary>
        /// Write-only. The value uses DataView RowFilter syntax, for example "Type = 'Player'"; it
        /// is ignored when the source is not a DataView.
        /// </summary>
        public string Filter
        {
            set
            {
                if (gcContacts.DataSource is DataView) ((DataView)gcContacts.DataSource).RowFilter = value;
            }
        }
        #endregion
    }
}
