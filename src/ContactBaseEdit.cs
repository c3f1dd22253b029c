/*
 * A contact editor panel that loads a contact's names, emails and phones into text boxes and two
 * grids, checks them, and writes them back through ContactsDB. On Load, Init binds each grid to a
 * DataView over a private copy of a shared data set table, filtered to the contact. An extra
 * string column IsNew marks rows added in the grid. Save copies the grid rows into the Contact's
 * collections, choosing between an id of -1 and the row's stored id by that flag, then inserts or
 * updates the contact. For an existing contact, or when the tab control has one page, it closes
 * the parent form.
 */
using System;

namespace QuabeLix.Contacts
{
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTab;
    using QuabeLix.Database;
    using QuabeLix.Utils;


    public class ContactBaseEdit : System.Windows.Forms.UserControl
    {
        protected System.Windows.Forms.Label lbFirstName;
        protected System.Windows.Forms.Label lbLastName;
        protected DevExpress.XtraEditors.GroupControl gpEmails;
        protected DevExpress.XtraGrid.GridControl gcEmails;
        protected DevExpress.XtraGrid.Views.Grid.GridView gvEmails;
        protected DevExpress.XtraGrid.Columns.GridColumn gcEmails_Email;
        protected DevExpress.XtraEditors.GroupControl gpPhones;
        protected DevExpress.XtraGrid.GridControl gcPhones;
        protected DevExpress.XtraGrid.Views.Grid.GridView gvPhones;
        protected DevExpress.XtraGrid.Columns.GridColumn gcPhones_Type;
        protected DevExpress.XtraGrid.Columns.GridColumn gcPhones_Phone;
        protected DevExpress.XtraEditors.TextEdit txtFirstName;
        protected DevExpress.XtraEditors.TextEdit txtLastName;
        /// <summary>
        /// Contact being edited; with the parameterless constructor it stays null, so Load binds
        /// nothing and Init is never run.
        /// </summary>
        protected Contact CurrentContact;
        /// <summary>
        /// Views behind the email and phone grids; Init and SaveInfo replace them, and SaveInfo
        /// reads the rows the user edited from them.
        /// </summary>
        DataView dvEmails;
        DataView dvPhones;
        protected DevExpress.XtraEditors.SimpleButton sbEmailsAdd;
        protected DevExpress.XtraEditors.SimpleButton sbEmailsDel;
        protected DevExpress.XtraEditors.SimpleButton sbPhonesDel;
        protected DevExpress.XtraEditors.SimpleButton sbPhonesAdd;
        /// <summary>
        /// Lookup editor for the phone Type column: it stores PT_ID and shows PT_Name_en from
        /// tblPhoneTypes.
        /// </summary>
        protected DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit rlePhoneTypes;
        protected DevExpress.XtraGrid.Columns.GridColumn gcEmails_Default;
        protected DevExpress.XtraEditors.SimpleButton sbEmailsDefault;
        protected DevExpress.XtraEditors.SimpleButton sbPhonesDefault;
        protected DevExpress.XtraGrid.Columns.GridColumn gcPhones_Default;
        protected DevExpress.XtraTab.XtraTabControl xtraTabControlContact;
        protected DevExpress.XtraTab.XtraTabPage xtraTabPageInfo;
        protected DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton sbCancel;
        protected DevExpress.XtraEditors.SimpleButton sbSave;
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ContactBaseEdit()
        {
            // Cet appel est requis par le Concepteur Windows.Forms.
            InitializeComponent();
        }

        public ContactBaseEdit(Contact aContact)
        {
            // Cet appel est requis par le Concepteur Windows.Forms.
            InitializeComponent();

            // Mon initialisation 
            CurrentContact = aContact;
        }

        private void ContactBaseEdit_Load(object sender, System.EventArgs e)
        {
            // DesignMode is checked so that opening the control in the designer does not touch
            // QuabeLixDB; a null contact also skips all binding.
            if (!this.DesignMode && CurrentContact != null)
            {
                Init();
                

                // Only a contact that already exists gets the detail-tab setup; a new one is set
                // up after its insert in Save.
                if (!CurrentContact.isNew())
                {
                    InitDetailTab();
                }

            }          
        }

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
			DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
			DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition2 = new DevExpress.XtraGrid.StyleFormatCondition();
			this.gcEmails_Default = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcPhones_Default = new DevExpress.XtraGrid.Columns.GridColumn();
			this.lbFirstName = new System.Windows.Forms.Label();
			this.lbLastName = new System.Windows.Forms.Label();
			this.txtFirstName = new DevExpress.XtraEditors.TextEdit();
			this.txtLastName = new DevExpress.XtraEditors.TextEdit();
			this.gpEmails = new DevExpress.XtraEditors.GroupControl();
			this.gcEmails = new DevExpress.XtraGrid.GridControl();
			this.gvEmails = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gcEmails_Email = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gpPhones = new DevExpress.XtraEditors.GroupControl();
			this.gcPhones = new DevExpress.XtraGrid.GridControl();
			this.gvPhones = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gcPhones_Type = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rlePhoneTypes = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.gcPhones_Phone = new DevExpress.XtraGrid.Columns.GridColumn();
			this.sbEmailsAdd = new DevExpress.XtraEditors.SimpleButton();
			this.sbEmailsDel = new DevExpress.XtraEditors.SimpleButton();
			this.sbPhonesDel = new DevExpress.XtraEditors.SimpleButton();
			this.sbPhonesAdd = new DevExpress.XtraEditors.SimpleButton();
			this.sbEmailsDefault = new DevExpress.XtraEditors.SimpleButton();
			this.sbPhonesDefault = new DevExpress.XtraEditors.SimpleButton();
			this.xtraTabControlContact = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabPageInfo = new DevExpress.XtraTab.XtraTabPage();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.sbCancel = new DevExpress.XtraEditors.SimpleButton();
			this.sbSave = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.txtFirstName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLastName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gpEmails)).BeginInit();
			this.gpEmails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gcEmails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvEmails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gpPhones)).BeginInit();
			this.gpPhones.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gcPhones)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvPhones)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rlePhoneTypes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControlContact)).BeginInit();
			this.xtraTabControlContact.SuspendLayout();
			this.xtraTabPageInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// gcEmails_Default
			// 
			this.gcEmails_Default.Caption = "Default";
			this.gcEmails_Default.FieldName = "CE_Default";
			this.gcEmails_Default.Name = "gcEmails_Default";
			// 
			// gcPhones_Default
			// 
			this.gcPhones_Default.Caption = "Default";
			this.gcPhones_Default.FieldName = "CP_Default";
			this.gcPhones_Default.Name = "gcPhones_Default";
			// 
			// lbFirstName
			// 
			this.lbFirstName.Location = new System.Drawing.Point(8, 8);
			this.lbFirstName.Name = "lbFirstName";
			this.lbFirstName.Size = new System.Drawing.Size(72, 16);
			this.lbFirstName.TabIndex = 0;
			this.lbFirstName.Text = "First Name :";
			// 
			// lbLastName
			// 
			this.lbLastName.Location = new System.Drawing.Point(120, 8);
			this.lbLastName.Name = "lbLastName";
			this.lbLastName.Size = new System.Drawing.Size(72, 16);
			this.lbLastName.TabIndex = 1;
			this.lbLastName.Text = "Last Name :";
			// 
			// txtFirstName
			// 
			this.txtFirstName.Location = new System.Drawing.Point(8, 24);
			this.txtFirstName.Name = "txtFirstName";
			this.txtFirstName.TabIndex = 2;
			// 
			// txtLastName
			// 
			this.txtLastName.Location = new System.Drawing.Point(120, 24);
			this.txtLastName.Name = "txtLastName";
			this.txtLastName.TabIndex = 3;
			// 
			// gpEmails
			// 
			this.gpEmails.Controls.Add(this.gcEmails);
			this.gpEmails.Location = new System.Drawing.Point(8, 56);
			this.gpEmails.Name = "gpEmails";
			this.gpEmails.Size = new System.Drawing.Size(176, 144);
			this.gpEmails.TabIndex = 4;
			this.gpEmails.Text = "Emails";
			// 
			// gcEmails
			// 
			this.gcEmails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gcEmails.EmbeddedNavigator.Name = "";
			this.gcEmails.Location = new System.Drawing.Point(2, 20);
			this.gcEmails.MainView = this.gvEmails;
			this.gcEmails.Name = "gcEmails";
			this.gcEmails.Size = new System.Drawing.Size(172, 122);
			this.gcEmails.TabIndex = 0;
			this.gcEmails.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvEmails});
			// 
			// gvEmails
			// 
			this.gvEmails.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcEmails_Email,
            this.gcEmails_Default});
			styleFormatCondition1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			styleFormatCondition1.Appearance.Options.UseFont = true;
			styleFormatCondition1.ApplyToRow = true;
			styleFormatCondition1.Column = this.gcEmails_Default;
			styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
			styleFormatCondition1.Value1 = true;
			this.gvEmails.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1});
			this.gvEmails.GridControl = this.gcEmails;
			this.gvEmails.Name = "gvEmails";
			this.gvEmails.OptionsNavigation.AutoFocusNewRow = true;
			this.gvEmails.OptionsView.ShowFilterPanel = false;
			this.gvEmails.OptionsView.ShowGroupPanel = false;
			this.gvEmails.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.gvEmails_InitNewRow);
			this.gvEmails.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gvEmails_ValidateRow);
			// 
			// gcEmails_Email
			// 
			this.gcEmails_Email.Caption = "Email";
			this.gcEmails_Email.FieldName = "CE_Email";
			this.gcEmails_Email.Name = "gcEmails_Email";
			this.gcEmails_Email.Visible = true;
			this.gcEmails_Email.VisibleIndex = 0;
			// 
			// gpPhones
			// 
			this.gpPhones.Controls.Add(this.gcPhones);
			this.gpPhones.Location = new System.Drawing.Point(248, 64);
			this.gpPhones.Name = "gpPhones";
			this.gpPhones.Size = new System.Drawing.Size(216, 128);
			this.gpPhones.TabIndex = 5;
			this.gpPhones.Text = "Phones";
			// 
			// gcPhones
			// 
			this.gcPhones.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gcPhones.EmbeddedNavigator.Name = "";
			this.gcPhones.Location = new System.Drawing.Point(2, 20);
			this.gcPhones.MainView = this.gvPhones;
			this.gcPhones.Name = "gcPhones";
			this.gcPhones.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rlePhoneTypes});
			this.gcPhones.Size = new System.Drawing.Size(212, 106);
			this.gcPhones.TabIndex = 0;
			this.gcPhones.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvPhones});
			// 
			// gvPhones
			// 
			this.gvPhones.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcPhones_Type,
            this.gcPhones_Phone,
            this.gcPhones_Default});
			styleFormatCondition2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			styleFormatCondition2.Appearance.Options.UseFont = true;
			styleFormatCondition2.ApplyToRow = true;
			styleFormatCondition2.Column = this.gcPhones_Default;
			styleFormatCondition2.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
			styleFormatCondition2.Value1 = true;
			this.gvPhones.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition2});
			this.gvPhones.GridControl = this.gcPhones;
			this.gvPhones.Name = "gvPhones";
			this.gvPhones.OptionsNavigation.AutoFocusNewRow = true;
			this.gvPhones.OptionsView.ShowFilterPanel = false;
			this.gvPhones.OptionsView.ShowGroupPanel = false;
			this.gvPhones.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.gvPhones_InitNewRow);
			this.gvPhones.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gvPhones_ValidateRow);
			// 
			// gcPhones_Type
			// 
			this.gcPhones_Type.Caption = "Type";
			this.gcPhones_Type.ColumnEdit = this.rlePhoneTypes;
			this.gcPhones_Type.FieldName = "PT_ID";
			this.gcPhones_Type.Name = "gcPhones_Type";
			this.gcPhones_Type.Visible = true;
			this.gcPhones_Type.VisibleIndex = 0;
			// 
			// rlePhoneTypes
			// 
			this.rlePhoneTypes.AutoHeight = false;
			this.rlePhoneTypes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.rlePhoneTypes.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("PT_Name_en", "Name", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None)});
			this.rlePhoneTypes.DisplayMember = "PT_Name_en";
			this.rlePhoneTypes.Name = "rlePhoneTypes";
			this.rlePhoneTypes.NullText = "";
			this.rlePhoneTypes.ShowFooter = false;
			this.rlePhoneTypes.ShowHeader = false;
			this.rlePhoneTypes.ValueMember = "PT_ID";
			// 
			// gcPhones_Phone
			// 
			this.gcPhones_Phone.Caption = "Phone";
			this.gcPhones_Phone.FieldName = "CP_Phone";
			this.gcPhones_Phone.Name = "gcPhones_Phone";
			this.gcPhones_Phone.Visible = true;
			this.gcPhones_Phone.VisibleIndex = 1;
			// 
			// sbEmailsAdd
			// 
			this.sbEmailsAdd.Location = new System.Drawing.Point(184, 64);
			this.sbEmailsAdd.Name = "sbEmailsAdd";
			this.sbEmailsAdd.Size = new System.Drawing.Size(48, 23);
			this.sbEmailsAdd.TabIndex = 8;
			this.sbEmailsAdd.Text = "Add";
			this.sbEmailsAdd.Click += new System.EventHandler(this.sbEmailsAdd_Click);
			// 
			// sbEmailsDel
			// 
			this.sbEmailsDel.Location = new System.Drawing.Point(184, 88);
			this.sbEmailsDel.Name = "sbEmailsDel";
			this.sbEmailsDel.Size = new System.Drawing.Size(48, 23);
			this.sbEmailsDel.TabIndex = 9;
			this.sbEmailsDel.Text = "Delete";
			this.sbEmailsDel.Click += new System.EventHandler(this.sbEmailsDel_Click);
			// 
			// sbPhonesDel
			// 
			this.sbPhonesDel.Location = new System.Drawing.Point(472, 88);
			this.sbPhonesDel.Name = "sbPhonesDel";
			this.sbPhonesDel.Size = new System.Drawing.Size(48, 23);
			this.sbPhonesDel.TabIndex = 11;
			this.sbPhonesDel.Text = "Delete";
			this.sbPhonesDel.Click += new System.EventHandler(this.sbPhonesDel_Click);
			// 
			// sbPhonesAdd
			// 
			this.sbPhonesAdd.Location = new System.Drawing.Point(472, 64);
			this.sbPhonesAdd.Name = "sbPhonesAdd";
			this.sbPhonesAdd.Size = new System.Drawing.Size(48, 23);
			this.sbPhonesAdd.TabIndex = 10;
			this.sbPhonesAdd.Text = "Add";
			this.sbPhonesAdd.Click += new System.EventHandler(this.sbPhonesAdd_Click);
			// 
			// sbEmailsDefault
			// 
			this.sbEmailsDefault.Location = new System.Drawing.Point(184, 112);
			this.sbEmailsDefault.Name = "sbEmailsDefault";
			this.sbEmailsDefault.Size = new System.Drawing.Size(48, 23);
			this.sbEmailsDefault.TabIndex = 14;
			this.sbEmailsDefault.Text = "Default";
			this.sbEmailsDefault.Click += new System.EventHandler(this.sbEmailsDefault_Click);
			// 
			// sbPhonesDefault
			// 
			this.sbPhonesDefault.Location = new System.Drawing.Point(472, 112);
			this.sbPhonesDefault.Name = "sbPhonesDefault";
			this.sbPhonesDefault.Size = new System.Drawing.Size(48, 23);
			this.sbPhonesDefault.TabIndex = 15;
			this.sbPhonesDefault.Text = "Default";
			this.sbPhonesDefault.Click += new System.EventHandler(this.sbPhonesDefault_Click);
			// 
			// xtraTabControlContact
			// 
			this.xtraTabControlContact.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xtraTabControlContact.Location = new System.Drawing.Point(0, 0);
			this.xtraTabControlContact.Name = "xtraTabControlContact";
			this.xtraTabControlContact.SelectedTabPage = this.xtraTabPageInfo;
			this.xtraTabControlContact.Size = new System.Drawing.Size(544, 240);
			this.xtraTabControlContact.TabIndex = 16;
			this.xtraTabControlContact.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageInfo});
			this.xtraTabControlContact.Text = "xtraTabControl1";
			// 
			// xtraTabPageInfo
			// 
			this.xtraTabPageInfo.Controls.Add(this.lbFirstName);
			this.xtraTabPageInfo.Controls.Add(this.lbLastName);
			this.xtraTabPageInfo.Controls.Add(this.txtFirstName);
			this.xtraTabPageInfo.Controls.Add(this.txtLastName);
			this.xtraTabPageInfo.Controls.Add(this.gpEmails);
			this.xtraTabPageInfo.Controls.Add(this.sbEmailsAdd);
			this.xtraTabPageInfo.Controls.Add(this.gpPhones);
			this.xtraTabPageInfo.Controls.Add(this.sbEmailsDel);
			this.xtraTabPageInfo.Controls.Add(this.sbPhonesDel);
			this.xtraTabPageInfo.Controls.Add(this.sbPhonesAdd);
			this.xtraTabPageInfo.Controls.Add(this.sbEmailsDefault);
			this.xtraTabPageInfo.Controls.Add(this.sbPhonesDefault);
			this.xtraTabPageInfo.Name = "xtraTabPageInfo";
			this.xtraTabPageInfo.Size = new System.Drawing.Size(535, 210);
			this.xtraTabPageInfo.Text = "Information";
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.sbCancel);
			this.panelControl1.Controls.Add(this.sbSave);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControl1.Location = new System.Drawing.Point(0, 240);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(544, 40);
			this.panelControl1.TabIndex = 17;
			this.panelControl1.Text = "panelControl1";
			// 
			// sbCancel
			// 
			this.sbCancel.Location = new System.Drawing.Point(280, 9);
			this.sbCancel.Name = "sbCancel";
			this.sbCancel.TabIndex = 19;
			this.sbCancel.Text = "Close";
			this.sbCancel.Click += new System.EventHandler(this.sbCancel_Click);
			// 
			// sbSave
			// 
			this.sbSave.Location = new System.Drawing.Point(200, 8);
			this.sbSave.Name = "sbSave";
			this.sbSave.TabIndex = 18;
			this.sbSave.Text = "Ok";
			this.sbSave.Click += new System.EventHandler(this.sbSave_Click);
			// 
			// ContactBaseEdit
			// 
			this.Controls.Add(this.xtraTabControlContact);
			this.Controls.Add(this.panelControl1);
			this.Name = "ContactBaseEdit";
			this.Size = new System.Drawing.Size(544, 280);
			this.Load += new System.EventHandler(this.ContactBaseEdit_Load);
			((System.ComponentModel.ISupportInitialize)(this.txtFirstName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLastName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gpEmails)).EndInit();
			this.gpEmails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gcEmails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvEmails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gpPhones)).EndInit();
			this.gpPhones.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gcPhones)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvPhones)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rlePhoneTypes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControlContact)).EndInit();
			this.xtraTabControlContact.ResumeLayout(false);
			this.xtraTabPageInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

		#region Contact
		/// <summary>
		/// Order matters only for the final bindings: initEmails and initPhones build fresh views
		/// after initContact, so the grids end up on the views those two create.
		/// </summary>
		protected virtual void Init()
		{
			initContact();
			initEmails();
			initPhones();
        }

        protected virtual void InitDetailTab()
        {
            InitDetailSaveButton();
        }


		/// <summary>
		/// Copies the names into the text boxes and binds both grids to filtered copies of the
		/// contact tables, plus the phone type list.
		/// </summary>
		private void initContact()
		{
			if ( CurrentContact != null )
			{
				txtFirstName.Text = CurrentContact.FirstName;
				txtLastName.Text  = CurrentContact.LastName;

                // Copy takes the table's schema and rows, so grid edits change this copy and not
                // QuabeLixDB.curDataSet.
                DataTable filtre_emails = QuabeLixDB.curDataSet.Tables["tblContactEmails"].Copy();
                
                // A new contact has no rows yet, so the copy is emptied and only its columns are
                // kept.
                if(CurrentContact.isNew())
                    filtre_emails.Clear();
                    

                // Columns.Add with a name alone makes a string column, so IsNew holds the text
                // "true" or "false". Rows copied from the table get a null there, and SaveInfo
                // treats that as an existing row.
                filtre_emails.Columns.Add("IsNew");
                dvEmails = new DataView(filtre_emails);
                dvEmails.AllowNew = true;
                dvEmails.AllowEdit = true;
                dvEmails.AllowDelete = true;
                // With ID 42 the filter is "CO_ID=42", so only that contact's rows show; a new
                // contact needs no filter because its table is already empty.
                if(!CurrentContact.isNew())
                    dvEmails.RowFilter = "CO_ID=" + CurrentContact.ID.ToString();
                    
                    
                gcEmails.DataSource = dvEmails;

                DataTable filtre_phones = QuabeLixDB.curDataSet.Tables["tblContactPhones"].Copy();
                
                if (CurrentContact.isNew())
                    filtre_phones.Clear();
  
                

                filtre_phones.Columns.Add("IsNew");
                dvPhones = new DataView(filtre_phones);
                dvPhones.AllowNew = true;
                dvPhones.AllowEdit = true;
                dvPhones.AllowDelete = true;
                if(!CurrentContact.isNew())
                    dvPhones.RowFilter = "CO_ID=" + CurrentContact.ID.ToString();
                    
                    
                gcPhones.DataSource = dvPhones;
                rlePhoneTypes.DataSource = QuabeLixDB.curDataSet.Tables["tblPhoneTypes"];
			}
		}

		/// <summary>
		/// Rebuilds the email view the same way initContact does; Save calls it again after an
		/// insert so the grid is filtered by the ID the insert gave.
		/// </summary>
		private void initEmails()
		{
			if ( CurrentContact != null )
			{
                DataTable filtre_emails = QuabeLixDB.curDataSet.Tables["tblContactEmails"].Copy();

                if (CurrentContact.isNew())
                    filtre_emails.Clear();


                filtre_emails.Columns.Add("IsNew");
                dvEmails = new DataView(filtre_emails);
                dvEmails.AllowNew = true;
                dvEmails.AllowEdit = true;
                dvEmails.AllowDelete = true;
                if (!CurrentContact.isNew())
                    dvEmails.RowFilter = "CO_ID=" + CurrentContact.ID.ToString();


                gcEmails.DataSource = dvEmails;
			}
		}

		private void initPhones()
		{
			if ( CurrentContact != null )
			{
				// The lookup source is set first so the Type column can show names as soon as the
				// phone rows are bound.
				rlePhoneTypes.DataSource = QuabeLixDB.curDataSet.Tables["tblPhoneTypes"];
                DataTable filtre_phones = QuabeLixDB.curDataSet.Tables["tblContactPhones"].Copy();

                if (CurrentContact.isNew())
                    filtre_phones.Clear();



                filtre_phones.Columns.Add("IsNew");
                dvPhones = new DataView(filtre_phones);
                dvPhones.AllowNew = true;
                dvPhones.AllowEdit = true;
                dvPhones.AllowDelete = true;
                if (!CurrentContact.isNew())
                    dvPhones.RowFilter = "CO_ID=" + CurrentContact.ID.ToString();
                
                
				gcPhones.DataSource = dvPhones;
			}
		}
		
        /// <summary>
        /// Runs from the Ok button. When validation fails it sets DialogResult.None and does
        /// nothing else, so nothing is saved and the form is not closed by this method.
        /// </summary>
        public virtual void Save()
		{
            
            if (isValidForm())
			{
                
				// SaveInfo must run before InsertInfo and UpdateInfo, since those two get only
				// CurrentContact and read its fields and collections.
				SaveInfo();
				if ( CurrentContact.isNew() )
				{

                    // On insère dans la base de donnée le nouveau contact
					InsertInfo();
                    
                    // si il y a un onglet détail
                     if( xtraTabControlContact.TabPages.Count > 1 )
                     {
                         // The grids are read again for the ID that the insert gave.
                         initEmails();
                         // With more than one tab page the form stays open: the grids are rebound
                         // and InitDetailTab runs for the contact that now exists.
                         initPhones();
                         InitDetailTab();
                     }
                     else 
                     {
                         // ParentForm is used directly, so the control must sit on a form when
                         // Save runs.
                         ParentForm.DialogResult = DialogResult.OK;
                         ParentForm.Close();
                     }
                        
					
				}
				else
				{
					UpdateInfo();
					ParentForm.DialogResult = DialogResult.OK;
					ParentForm.Close();
				}
			}
			else
			{
				ParentForm.DialogResult = DialogResult.None;
			}
		}

        /// <summary>
        /// Copies the text boxes and every grid row into CurrentContact, then rebinds both grids to
        /// lists read from ContactsDB. Emails and Phones are cleared first, so they hold only what
        /// the views hold now; a row deleted in the grid is simply absent.
        /// </summary>
        public virtual void SaveInfo()
		{
			CurrentContact.FirstName = txtFirstName.Text;
			CurrentContact.LastName = txtLastName.Text;

			CurrentContact.Emails.Clear();
			CurrentContact.Phones.Clear();

			if ( CurrentContact.isNew() )
			{
				// For a new contact each row becomes an item with id -1 and contact id -1,
				// whatever its IsNew flag says.
				for ( int i = 0; i < dvEmails.Count; i++ )
				{
                    string addr = dvEmails[i]["CE_Email"].ToString();
                    // The Default cell is turned to text and read back with Boolean.Parse, so it
                    // must hold a boolean; an empty cell makes Parse throw a FormatException. New
                    // rows get a value in InitNewRow.
                    bool def = Boolean.Parse(dvEmails[i]["CE_Default"].ToString());

					ContactEmail email = new ContactEmail( -1, -1, addr, def);
					CurrentContact.Emails.Add(email);
					dvEmails[i]["IsNew"] = "false";
				}

				for ( int i = 0; i < dvPhones.Count; i++ )
				{
                    string phone = dvPhones[i]["CP_Phone"].ToString();
                    // PT_ID must hold an integer here; gvPhones_ValidateRow requires the Type cell
                    // to be filled before a row is committed.
                    int id_type = int.Parse(dvPhones[i]["PT_ID"].ToString());
                    bool def = Boolean.Parse(dvPhones[i]["CP_Default"].ToString());


					ContactPhone tel = new ContactPhone( -1, -1, phone, id_type, def);
					CurrentContact.Phones.Add(tel);
					dvPhones[i]["IsNew"] = "false";
				}


			}
			else
			{
				// Mettre à jour les emails
				for ( int i = 0; i < dvEmails.Count; i++ )
				{

					// Only the exact text "true" set by InitNewRow counts as new. Rows copied or
					// reloaded from the table have a null flag, which gives "" here, so their
					// CE_ID is used.
					if ( dvEmails[i]["IsNew"].ToString() == "true" )
					{
                        string addr = dvEmails[i]["CE_Email"].ToString();
                        bool def = Boolean.Parse(dvEmails[i]["CE_Default"].ToString());
						// Id -1 marks an email that has no database id yet; it is tied to the
						// existing contact through CurrentContact.ID.
						ContactEmail email = new ContactEmail( -1, CurrentContact.ID, addr, def);
						CurrentContact.Emails.Add(email);
						dvEmails[i]["IsNew"] = "false";
					}
					else
					{

                        int id = int.Parse(dvEmails[i]["CE_ID"].ToString());
                        string addr = dvEmails[i]["CE_Email"].ToString();
                        bool def = Boolean.Parse(dvEmails[i]["CE_Default"].ToString());
						ContactEmail email = new ContactEmail( id, CurrentContact.ID, addr, def);
						CurrentContact.Emails.Add(email);
					}
				}

				// Metter à jour les téléphone
				for ( int i = 0; i < dvPhones.Count; i++ )
				{

					// Phones follow the same rule as emails: a "true" flag gives id -1, anything
					// else reuses the stored CP_ID.
					if ( dvPhones[i]["IsNew"].ToString() == "true" )
					{
                        string phone = dvPhones[i]["CP_Phone"].ToString();
                        int id_type = int.Parse(dvPhones[i]["PT_ID"].ToString());
                        bool def = Boolean.Parse(dvPhones[i]["CP_Default"].ToString());

						ContactPhone tel = new ContactPhone( -1, CurrentContact.ID, phone, id_type, def);
						CurrentContact.Phones.Add(tel);
						dvPhones[i]["IsNew"] = "false";
					}
					else 
                    {

                        int id = int.Parse(dvPhones[i]["CP_ID"].ToString());
                        string phone = dvPhones[i]["CP_Phone"].ToString();
                        int id_type = int.Parse(dvPhones[i]["PT_ID"].ToString());
                        bool def = Boolean.Parse(dvPhones[i]["CP_Default"].ToString());

                        ContactPhone tel = new ContactPhone(id, CurrentContact.ID, phone, id_type, def);
						CurrentContact.Phones.Add(tel);
					}
				}
			}

            // The views are replaced with lists read from ContactsDB for CurrentContact.ID. IsNew
            // is added again, so rows added after this are still marked when the contact is saved
            // again.
            dvEmails = ContactsDB.getEmailsList(CurrentContact.ID);
            dvEmails.Table.Columns.Add("IsNew");
            dvEmails.AllowNew = true;
            dvEmails.AllowEdit = true;
            dvEmails.AllowDelete = true;
            gcEmails.DataSource = dvEmails;

            dvPhones = ContactsDB.getPhonesList(CurrentContact.ID);
            dvPhones.Table.Columns.Add("IsNew");
            dvPhones.AllowNew = true;
            dvPhones.AllowEdit = true;
            dvPhones.AllowDelete = true;
            gcPhones.DataSource = dvPhones;
		}

		/// <summary>
		/// Both names are checked on every call, so both fields show their error at once; a name of
		/// only spaces counts as empty. Valid fields get an empty ErrorText, which removes an
		/// earlier error.
		/// </summary>
		public virtual bool isValidForm()
		{
			bool valid = true;
			if ( txtFirstName.Text.Trim().Length == 0 )
			{
                txtFirstName.ErrorText = Contacts_Ressource.getStringValue("GLOBAL.Required");
				valid = false;
			}
			else
			{
				txtFirstName.ErrorText = "";
			}
			if ( txtLastName.Text.Trim().Length == 0 )
			{
                txtLastName.ErrorText = Contacts_Ressource.getStringValue("GLOBAL.Required");
				valid = false;
			}
			else
			{
				txtLastName.ErrorText = "";
			}
			return valid;

		}

		/// <summary>
		/// Virtual so that a subclass can store more data; the base version passes the filled
		/// contact to ContactsDB.InsertContact.
		/// </summary>
		protected virtual void InsertInfo()
		{
			ContactsDB.InsertContact(CurrentContact);
		}

		protected virtual void UpdateInfo()
		{
			ContactsDB.UpdateContact(CurrentContact);
		}

        /// <summary>
        /// Gives the Ok button a new text from resources once the contact exists and the form stays
        /// open after saving.
        /// </summary>
        protected virtual void InitDetailSaveButton()
        {
            sbSave.Text = Contacts_Ressource.getStringValue("ContactBaseEdit.Save.Text");

        }

		#endregion

		#region Emails
		private void sbEmailsAdd_Click(object sender, System.EventArgs e)
		{
			gvEmails.AddNewRow();
			gcEmails.Focus();
		}

		private void sbEmailsDel_Click(object sender, System.EventArgs e)
		{
            // Rows are deleted only after a Yes answer in the confirmation box.
            if (MessageBox.Show(Contacts_Ressource.getStringValue("ContactBaseEdit.DeleteEmail"), Contacts_Ressource.getStringValue("ContactBaseEdit.DeleteEmail.Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				gvEmails.DeleteSelectedRows();
				// If one email is left after the delete, it is made the default, so a single
				// remaining address is always marked.
				if ( gvEmails.RowCount == 1 )
				{
					gvEmails.GetDataRow(0)["CE_Default"] = true;
				}
			}
		}


		private void gvEmails_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
		{

			// Runs when the grid adds a row: the "true" flag makes SaveInfo treat it as new and
			// give it id -1.
			DataRow row = gvEmails.GetDataRow(e.RowHandle);
			row["IsNew"] = "true";

			if ( !CurrentContact.isNew() )
			{
				// A new contact has no ID yet, so CO_ID is set only for an existing one.
				row["CO_ID"] = CurrentContact.ID;
			}

			// The flag is true only when RowCount is 1 at this point, so a row added to an empty
			// grid becomes default and later rows start as false.
			row["CE_Default"] = gvEmails.RowCount == 1;
		}

		/// <summary>
		/// Setting e.Valid to false keeps the row from being committed until its email is fixed; an
		/// empty address and a badly formed one get different messages.
		/// </summary>
		private void gvEmails_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
		{
            string email = gvEmails.GetDataRow(e.RowHandle)["CE_Email"].ToString().Trim();
			bool valid = true;
			if ( email.Length == 0 )
			{
                gvEmails.SetColumnError(gvEmails.Columns["CE_Email"], Contacts_Ressource.getStringValue("GLOBAL.Required"));
				valid = false;
			}
			else
			{
				if ( !ConvertUtils.isValidEmail(email)  )
				{
                    gvEmails.SetColumnError(gvEmails.Columns["CE_Email"], Contacts_Ressource.getStringValue("GLOBAL.ValidEmail"));
					valid = false;
				}
				else
				{
					// An empty error text clears an earlier error on the email cell after the
					// value is fixed.
					gvEmails.SetColumnError(gvEmails.Columns["CE_Email"], "");
				}
			}
			e.Valid = valid;
		}

		private void sbEmailsDefault_Click(object sender, System.EventArgs e)
		{

			// Sets Default to true only on the focused row and false on the rest: with three rows
			// and row 1 focused the values become false, true, false. Any row with Default true is
			// drawn bold.
			for ( int i = 0; i < gvEmails.RowCount; i++ )
			{
				gvEmails.GetDataRow(i)["CE_Default"] = (i == gvEmails.FocusedRowHandle);
			}
		}

		#endregion

		#region Phones
		private void sbPhonesAdd_Click(object sender, System.EventArgs e)
		{
			gvPhones.AddNewRow();
			gcPhones.Focus();
		}

		private void sbPhonesDel_Click(object sender, System.EventArgs e)
		{
            if (MessageBox.Show(Contacts_Ressource.getStringValue("ContactBaseEdit.DeletePhone"), Contacts_Ressource.getStringValue("ContactBaseEdit.DeletePhone.Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Same rule as for emails: a single phone left after the delete becomes the
				// default.
				gvPhones.DeleteSelectedRows();
				if ( gvPhones.RowCount == 1 )
				{
					gvPhones.GetDataRow(0)["CP_Default"] = true;
				}
			}
		}

		private void gvPhones_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
		{
			DataRow row = gvPhones.GetDataRow(e.RowHandle);
			row["IsNew"] = "true";

			if ( !CurrentContact.isNew() )
			{
				row["CO_ID"] = CurrentContact.ID;
			}

			// As for emails, only a phone added to an empty grid starts as the default.
			row["CP_Default"] = gvPhones.RowCount == 1;
		}

		private void gvPhones_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
		{
			bool valid = true;
			DataRow row = gvPhones.GetDataRow(e.RowHandle);
            string phone = row["CP_Phone"].ToString().Trim();
			// An unselected type is null, whose text is empty, so Type is required just as Phone
			// is; both cells are checked so both errors can show at once.
			if ( row["PT_ID"].ToString().Trim().Length == 0 )
			{
                gvPhones.SetColumnError(gvPhones.Columns["PT_ID"], Contacts_Ressource.getStringValue("GLOBAL.Required"));
				valid = false;
			}
			else
			{
				gvPhones.SetColumnError(gvPhones.Columns["PT_ID"], "");
			}
			if ( phone.Length == 0 )
			{
                gvPhones.SetColumnError(gvPhones.Columns["CP_Phone"], Contacts_Ressource.getStringValue("GLOBAL.Required"));
				valid = false;
			}
			else
			{
				gvPhones.SetColumnError(gvPhones.Columns["CP_Phone"], "");
			}
			e.Valid = valid;
		}

		private void sbPhonesDefault_Click(object sender, System.EventArgs e)
		{
			for ( int i = 0; i < gvPhones.RowCount; i++ )
			{
				// Marks only the focused phone row as default, using the same handle loop as the
				// email button.
				gvPhones.GetDataRow(i)["CP_Default"] = (i == gvPhones.FocusedRowHandle);
			}
		}

		#endregion

		private void sbSave_Click(object sender, System.EventArgs e)
		{
			Save();
		}

		private void sbCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel is set before Close so the caller can tell a closed form from one that saved.
			ParentForm.DialogResult = DialogResult.Cancel;
			ParentForm.Close();
		}
    }
}
