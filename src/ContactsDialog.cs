/*
 * Lets the user pick a contact from a grid placed on a parent form. Each bar button runs its own
 * SQL query through QuabeLixDB, wraps the result in a DataView with the current Filter applied,
 * and binds it to the grid. FilterMode decides which buttons are enabled and loads the matching
 * list at once, while the constructor loads the All list at run time. OK or Cancel closes the
 * parent form with that result, and the caller then reads CurrentID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using QuabeLix.Database;
using DevExpress.XtraGrid.Views.Base;
using QuabeLix.Contacts.Enums;

namespace QuabeLix.Contacts
{
    // Provides users of the component with a quick way to find items.
    public class ContactsDialog : DevExpress.XtraEditors.XtraUserControl
    {
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton sbOK;
        private DevExpress.XtraEditors.SimpleButton sbCancel;
        private DevExpress.XtraBars.BarButtonItem bbiAll;
        private BarButtonItem bbiPlayers;
        private BarButtonItem bbiTeams;
        private BarButtonItem bbiPlayerContact;
        private BarButtonItem bbiTeamStaff;
        private GridContacts gcContacts;
        private System.ComponentModel.Container components;
        private ContactDialogFilterMode _FilterMode;
        /// <summary>
        /// A row filter shared by every list. Each query handler applies it again, so it survives
        /// switching lists.
        /// </summary>
        private string _Filter = "";

        /// <summary>
        /// Returns -1 when no grid row is selected. The value comes from the grid's ID column,
        /// which holds contact IDs in most lists but PL_ID in the Players list.
        /// </summary>
        public int CurrentID
        {
            get
            {
                if (gcContacts.isSelected())
                    return gcContacts.CurrentContactID;
                else
                    return -1;
            }
        }

        public string Filter
        {
            get { return _Filter; }
            set 
            {
                _Filter = value;

                // Needs a DataView already bound to the grid, and the constructor binds one only
                // at run time.
                DataView dtview = (DataView)gcContacts.DataSource;

                // Uses DataView filter syntax on the query's columns, for example TeamName = 'A'.
                dtview.RowFilter = value;
            }
        }

        public ContactDialogFilterMode FilterMode
        {
            get { return _FilterMode; }
            set 
            { 
                // Each mode enables only the buttons the user may switch between, then loads one
                // list. Global loads the same list as All but disables every other button.
                _FilterMode = value;

                switch (value)
                {

                    case ContactDialogFilterMode.All:
                        bbiAll.Enabled = true;
                        bbiPlayers.Enabled = true;
                        bbiPlayerContact.Enabled = true;
                        bbiTeamStaff.Enabled = true;

                        // The handlers ignore their arguments, so they are called directly with
                        // null.
                        bbiAll_ItemClick(null, null);
                        break;

                    case ContactDialogFilterMode.Global:

                        bbiAll.Enabled = true;
                        bbiPlayers.Enabled = false;
                        bbiPlayerContact.Enabled = false;
                        bbiTeamStaff.Enabled = false;

                        bbiAll_ItemClick(null, null);
                        break;

                    case ContactDialogFilterMode.Player:

                        bbiAll.Enabled = false;
                        bbiPlayers.Enabled = true;
                        bbiPlayerContact.Enabled = false;
                        bbiTeamStaff.Enabled = false;

                        bbiPlayers_ItemClick(null, null);
                        break;

                    case ContactDialogFilterMode.Player_Contact:

                        bbiAll.Enabled = false;
                        bbiPlayers.Enabled = false;
                        bbiPlayerContact.Enabled = true;
                        bbiTeamStaff.Enabled = false;

                        bbiPlayerContact_ItemClick(null, null);
                        break;

                    case ContactDialogFilterMode.Team_Contact:

                        bbiAll.Enabled = false;
                        bbiPlayers.Enabled = false;
                        bbiPlayerContact.Enabled = false;
                        bbiTeamStaff.Enabled = true;

                        bbiTeamStaff_ItemClick(null, null);
                        break;

                }
            }
        }

        public ContactsDialog()
        {
            InitializeComponent();
            // LicenseManager reports Designtime while the control is hosted in the designer, so
            // the query runs only at run time.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                bbiAll_ItemClick(null, null);
            }
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bbiAll = new DevExpress.XtraBars.BarButtonItem();
            this.bbiPlayers = new DevExpress.XtraBars.BarButtonItem();
            this.bbiPlayerContact = new DevExpress.XtraBars.BarButtonItem();
            this.bbiTeamStaff = new DevExpress.XtraBars.BarButtonItem();
            this.bbiTeams = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.sbCancel = new DevExpress.XtraEditors.SimpleButton();
            this.sbOK = new DevExpress.XtraEditors.SimpleButton();
            this.gcContacts = new QuabeLix.Contacts.GridContacts();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiAll,
            this.bbiPlayers,
            this.bbiTeams,
            this.bbiPlayerContact,
            this.bbiTeamStaff});
            this.barManager1.MaxItemId = 5;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Left;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiPlayers, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiPlayerContact),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiTeamStaff)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.RotateWhenVertical = false;
            this.bar1.Text = "Custom 1";
            // 
            // bbiAll
            // 
            this.bbiAll.Caption = "All";
            this.bbiAll.Id = 0;
            this.bbiAll.Name = "bbiAll";
            this.bbiAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAll_ItemClick);
            // 
            // bbiPlayers
            // 
            this.bbiPlayers.Caption = "Players";
            this.bbiPlayers.Id = 1;
            this.bbiPlayers.Name = "bbiPlayers";
            this.bbiPlayers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiPlayers_ItemClick);
            // 
            // bbiPlayerContact
            // 
            this.bbiPlayerContact.Caption = "Player Contact";
            this.bbiPlayerContact.Id = 3;
            this.bbiPlayerContact.Name = "bbiPlayerContact";
            this.bbiPlayerContact.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiPlayerContact_ItemClick);
            // 
            // bbiTeamStaff
            // 
            this.bbiTeamStaff.Caption = "Staff";
            this.bbiTeamStaff.Id = 4;
            this.bbiTeamStaff.Name = "bbiTeamStaff";
            this.bbiTeamStaff.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTeamStaff_ItemClick);
            // 
            // bbiTeams
            // 
            this.bbiTeams.Caption = "Teams";
            this.bbiTeams.Id = 2;
            this.bbiTeams.Name = "bbiTeams";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.sbCancel);
            this.panelControl1.Controls.Add(this.sbOK);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(82, 304);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(342, 32);
            this.panelControl1.TabIndex = 4;
            this.panelControl1.Text = "panelControl1";
            // 
            // sbCancel
            // 
            this.sbCancel.Location = new System.Drawing.Point(144, 8);
            this.sbCancel.Name = "sbCancel";
            this.sbCancel.TabIndex = 1;
            this.sbCancel.Text = "Cancel";
            this.sbCancel.Click += new System.EventHandler(this.sbCancel_Click);
            // 
            // sbOK
            // 
            this.sbOK.Enabled = false;
            this.sbOK.Location = new System.Drawing.Point(56, 8);
            this.sbOK.Name = "sbOK";
            this.sbOK.TabIndex = 0;
            this.sbOK.Text = "OK";
            this.sbOK.Click += new System.EventHandler(this.sbOK_Click);
            // 
            // gcContacts
            // 
            this.gcContacts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcContacts.Location = new System.Drawing.Point(82, 0);
            this.gcContacts.Name = "gcContacts";
            this.gcContacts.Size = new System.Drawing.Size(342, 304);
            this.gcContacts.TabIndex = 5;
            this.gcContacts.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gcContacts_FocusedRowChanged);
            // 
            // ContactsDialog
            // 
            this.Controls.Add(this.gcContacts);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ContactsDialog";
            this.Size = new System.Drawing.Size(424, 336);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void sbOK_Click(object sender, EventArgs e)
        {
            // Assumes the control sits on a form. Setting DialogResult before Close makes a
            // ShowDialog call on that form return OK.
            ParentForm.DialogResult = DialogResult.OK;
            ParentForm.Close();
        }

        private void sbCancel_Click(object sender, EventArgs e)
        {
            ParentForm.DialogResult = DialogResult.Cancel;
            ParentForm.Close();
        }


        private void bbiAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The & operator joins the first and last name. The LEFT JOIN keeps contacts that have
            // no default e-mail and leaves their CE_Email empty. Every row gets the constant
            // TeamName '*Globals' and Type 'Others', and hidden contacts are excluded.
            DataSet ds = QuabeLixDB.SelectStatement("SELECT tblContacts.CO_ID AS ID, "+
                    "tblContacts.CO_FirstName & ' ' & tblContacts.CO_LastName AS Name,"+
                    " '*Globals' AS TeamName, 'Others' AS Type, Query_ContactsDefaultEmails.CE_Email " +
                    "FROM tblContacts LEFT JOIN Query_ContactsDefaultEmails " +
                    "ON tblContacts.CO_ID = Query_ContactsDefaultEmails.CO_ID WHERE (CO_Deleted=FALSE)");

                DataView dtview = new DataView(ds.Tables[0]);

                // Applies the stored filter to the new view so that changing lists keeps it.
                dtview.RowFilter = Filter;

                gcContacts.DataSource = dtview;
        }

        private void bbiPlayers_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // ID here is PL_ID, joined on tblContacts.CO_ID, so a player's ID equals its contact
            // ID. The inner join with tblTeams_Players gives one row per team, so a player on two
            // teams appears twice. Players on no team, or only on deleted teams, are left out.
            DataSet ds = QuabeLixDB.SelectStatement("SELECT tblPlayers.PL_ID AS ID, "+
                    "[CO_FirstName] & ' ' & [CO_LastName] AS Name, tblTeams.TE_Name "+
                    "AS TeamName, 'Player' AS Type, Query_ContactsDefaultEmails.CE_Email "+
                    "FROM (tblTeams INNER JOIN (tblContacts INNER JOIN (tblPlayers INNER JOIN "+
                    "tblTeams_Players ON tblPlayers.PL_ID = tblTeams_Players.PL_ID) ON "+
                    "tblContacts.CO_ID = tblPlayers.PL_ID) ON tblTeams.TE_ID = "+
                    "tblTeams_Players.TE_ID) LEFT JOIN Query_ContactsDefaultEmails ON "+
                    "tblContacts.CO_ID = Query_ContactsDefaultEmails.CO_ID WHERE (CO_Deleted=FALSE)"+
                    " AND (TE_Deleted=false)");

            DataView dtview = new DataView(ds.Tables[0]);

            // Sorting by TeamName keeps the rows of each team together.
            dtview.Sort = "TeamName";

            dtview.RowFilter= Filter;

            gcContacts.DataSource = dtview;
        }

        private void bbiPlayerContact_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Lists contacts attached to players through tblPlayerContacts, together with each
            // player's team. A player on several teams repeats the contact once per team.
            DataSet ds = QuabeLixDB.SelectStatement("SELECT tblContacts.CO_ID AS ID,"+
          " tblContacts.CO_FirstName & ' ' & tblContacts.CO_LastName AS Name,"+
          " tblTeams.TE_Name AS TeamName, 'Player_Contact' AS Type,"+
          " Query_ContactsDefaultEmails.CE_Email FROM (tblTeams INNER JOIN (("+
          "tblPlayers INNER JOIN tblTeams_Players ON tblPlayers.PL_ID = "+
          "tblTeams_Players.PL_ID) INNER JOIN (tblContacts INNER JOIN tblPlayerContacts "+
          "ON tblContacts.CO_ID = tblPlayerContacts.CO_ID) ON tblPlayers.PL_ID = "+
          "tblPlayerContacts.PL_ID) ON tblTeams.TE_ID = tblTeams_Players.TE_ID) "+
          "LEFT JOIN Query_ContactsDefaultEmails ON tblContacts.CO_ID = "+
          "Query_ContactsDefaultEmails.CO_ID WHERE (CO_Deleted=FALSE)"+
          " AND (TE_Deleted=false)");

            DataView dtview = new DataView(ds.Tables[0]);

            dtview.Sort = "TeamName";

            dtview.RowFilter = Filter;

            gcContacts.DataSource = dtview;
        }

        private void bbiTeamStaff_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Lists contacts attached to teams through tblTeamContacts, one row per team link.
            // This query also returns TE_ID alongside the team name.
            DataSet ds = QuabeLixDB.SelectStatement("SELECT tblContacts.CO_ID AS ID,"+
                " tblContacts.CO_FirstName & ' ' & tblContacts.CO_LastName AS Name, "+
                "tblTeams.TE_ID, tblTeams.TE_Name AS TeamName, 'Team_Contact' AS Type, "+
                "Query_ContactsDefaultEmails.CE_Email FROM (tblTeams INNER JOIN "+
                "(tblContacts INNER JOIN tblTeamContacts ON tblContacts.CO_ID = tblTeamContacts.CO_ID)"+
                " ON tblTeams.TE_ID = tblTeamContacts.TE_ID) LEFT JOIN Query_ContactsDefaultEmails "+
                "ON tblContacts.CO_ID = Query_ContactsDefaultEmails.CO_ID WHERE (CO_Deleted=FALSE) AND (TE_Deleted=false)");


            DataView dtview = new DataView(ds.Tables[0]);

            dtview.Sort = "TeamName";

            dtview.RowFilter = Filter;

            gcContacts.DataSource = dtview;
        }

        private void gcContacts_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // OK starts disabled and follows the grid's selection on every focus change.
            sbOK.Enabled = gcContacts.isSelected();
        }

    }
}
