/*
 * Adds a contact-type lookup to the shared contact edit form. Init runs the base setup and then
 * fills lueType with a DataView over the tblContactsType table. That view is narrowed by
 * getTypeFilter, which subclasses override. The current contact's Type is then selected.
 * isValidForm refuses the form while no type row is chosen, and SaveInfo copies the choice back
 * into the contact as a ContactsSubType.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using QuabeLix.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace QuabeLix.Contacts
{
	/// <summary>
	/// Summary description for ContactEdit.
	/// </summary>
    public class ContactEdit : Contacts.ContactBaseEdit
    {
        #region Init
        public ContactEdit() 
		{
			// Builds the lookup editor and label on top of the controls the base class already
			// created.
			InitializeComponent();
		}

        public ContactEdit(Contact aContact) : base(aContact)
        {
            InitializeComponent();
        }

		protected override void Dispose( bool disposing )
		{
			// Only a managed dispose releases the container; the base call always runs so that the
			// inherited controls are freed too.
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
            this.lueType = new DevExpress.XtraEditors.LookUpEdit();
            this.lbType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gpEmails)).BeginInit();
            this.gpEmails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcEmails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvEmails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gpPhones)).BeginInit();
            this.gpPhones.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcPhones)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPhones)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFirstName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rlePhoneTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlContact)).BeginInit();
            this.xtraTabControlContact.SuspendLayout();
            this.xtraTabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lbFirstName
            // 
            this.lbFirstName.Name = "lbFirstName";
            // 
            // lbLastName
            // 
            this.lbLastName.Name = "lbLastName";
            // 
            // gpEmails
            // 
            this.gpEmails.Name = "gpEmails";
            // 
            // gcEmails.EmbeddedNavigator
            // 
            this.gcEmails.EmbeddedNavigator.Name = "";
            this.gcEmails.Name = "gcEmails";
            // 
            // gvEmails
            // 
            this.gvEmails.OptionsNavigation.AutoFocusNewRow = true;
            this.gvEmails.OptionsView.ShowColumnHeaders = false;
            this.gvEmails.OptionsView.ShowFilterPanel = false;
            this.gvEmails.OptionsView.ShowGroupPanel = false;
            // 
            // gpPhones
            // 
            this.gpPhones.Name = "gpPhones";
            // 
            // gcPhones.EmbeddedNavigator
            // 
            this.gcPhones.EmbeddedNavigator.Name = "";
            this.gcPhones.Name = "gcPhones";
            // 
            // gvPhones
            // 
            this.gvPhones.OptionsNavigation.AutoFocusNewRow = true;
            this.gvPhones.OptionsView.ShowColumnHeaders = false;
            this.gvPhones.OptionsView.ShowFilterPanel = false;
            this.gvPhones.OptionsView.ShowGroupPanel = false;
            // 
            // txtFirstName
            // 
            this.txtFirstName.Name = "txtFirstName";
            // 
            // txtLastName
            // 
            this.txtLastName.Name = "txtLastName";
            // 
            // sbEmailsAdd
            // 
            this.sbEmailsAdd.Name = "sbEmailsAdd";
            // 
            // sbEmailsDel
            // 
            this.sbEmailsDel.Name = "sbEmailsDel";
            // 
            // sbPhonesDel
            // 
            this.sbPhonesDel.Name = "sbPhonesDel";
            // 
            // sbPhonesAdd
            // 
            this.sbPhonesAdd.Name = "sbPhonesAdd";
            // 
            // sbEmailsDefault
            // 
            this.sbEmailsDefault.Name = "sbEmailsDefault";
            // 
            // sbPhonesDefault
            // 
            this.sbPhonesDefault.Name = "sbPhonesDefault";
            // 
            // xtraTabControlContact
            // 
            this.xtraTabControlContact.Name = "xtraTabControlContact";
            this.xtraTabControlContact.Size = new System.Drawing.Size(544, 240);
            // 
            // xtraTabPageInfo
            // 
            this.xtraTabPageInfo.Controls.Add(this.lueType);
            this.xtraTabPageInfo.Controls.Add(this.lbType);
            this.xtraTabPageInfo.Name = "xtraTabPageInfo";
            this.xtraTabPageInfo.Size = new System.Drawing.Size(535, 210);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.lbType, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.lueType, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.sbPhonesDefault, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.sbEmailsDefault, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.sbPhonesAdd, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.sbPhonesDel, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.sbEmailsDel, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.gpPhones, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.sbEmailsAdd, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.gpEmails, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.txtLastName, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.txtFirstName, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.lbLastName, 0);
            this.xtraTabPageInfo.Controls.SetChildIndex(this.lbFirstName, 0);
            // 
            // panelControl1
            // 
            this.panelControl1.Location = new System.Drawing.Point(0, 240);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(544, 40);
            // 
            // lueType
            // 
            this.lueType.Location = new System.Drawing.Point(232, 24);
            this.lueType.Name = "lueType";
            this.lueType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueType.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("CT_Name_en")});
            this.lueType.Properties.DisplayMember = "CT_Name_en";
            this.lueType.Properties.NullText = "";
            this.lueType.Properties.ShowHeader = false;
            this.lueType.Properties.ValueMember = "CT_ID";
            this.lueType.TabIndex = 19;
            // 
            // lbType
            // 
            this.lbType.Location = new System.Drawing.Point(232, 8);
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size(40, 16);
            this.lbType.TabIndex = 18;
            this.lbType.Text = "Type :";
            // 
            // ContactEdit
            // 
            this.Name = "ContactEdit";
            this.Size = new System.Drawing.Size(544, 280);
            ((System.ComponentModel.ISupportInitialize)(this.gpEmails)).EndInit();
            this.gpEmails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcEmails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvEmails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gpPhones)).EndInit();
            this.gpPhones.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcPhones)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPhones)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFirstName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rlePhoneTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlContact)).EndInit();
            this.xtraTabControlContact.ResumeLayout(false);
            this.xtraTabPageInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueType.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
        #endregion

        #region Load
        protected override void Init()
        {
            // The base setup runs first, so CurrentContact is available when initType reads its
            // Type.
            base.Init();
            initType();
        }

        private void initType()
        {
            // A new DataView leaves the shared table's default view unfiltered for other users of
            // curDataSet.
            DataView tmpDataView = new DataView(Database.QuabeLixDB.curDataSet.Tables["tblContactsType"]);
            tmpDataView.RowFilter = getTypeFilter();

            this.lueType.Properties.DataSource = tmpDataView;
            // The value is the enum's text. SaveInfo turns it back into the enum with Enum.Parse.
            this.lueType.EditValue = this.CurrentContact.Type.ToString();
        }

        /// <summary>
        /// Base returns no filter, so every type row is listed; derived editors return a
        /// CT_ParentType condition.
        /// </summary>
        protected virtual string getTypeFilter()
        {
            return "";
        }
        #endregion
        
        #region Save
        public override void SaveInfo()
        {
            base.SaveInfo();

            // Enum.Parse accepts a member name or its numeric value as text.
            this.CurrentContact.Type =
            (Enums.ContactsSubType)Enum.Parse(typeof(Enums.ContactsSubType), this.lueType.EditValue.ToString());
        }

        public override bool isValidForm()
        {
            // Base validation runs first so its own error marks are set even when the type check
            // fails.
            bool tmpResult = base.isValidForm();

            // ItemIndex is -1 when no row of the lookup list is selected; the form is then invalid
            // whatever the base returned.
            if (this.lueType.ItemIndex == -1)
            {
                this.lueType.ErrorText = Contacts_Ressource.getStringValue("GLOBAL.Required");
                return false;
            }
            else
            {
                this.lueType.ErrorText = "";
            }

            return tmpResult;
        }
        #endregion

        #region Controls
        private DevExpress.XtraEditors.LookUpEdit lueType;
        private System.Windows.Forms.Label lbType;
        private System.ComponentModel.IContainer components;
        #endregion
    }
}
