/*
 * Shows a contact grid under a button bar for creating, attaching, viewing and deleting contacts.
 * New, Add and View do not store anything themselves. After a confirmed dialog they raise
 * ContactAdded or ContactChanged with the Contact object, so the host can persist it. Delete
 * raises ContactDeleted and then removes the contact through ContactsDB. If other records depend
 * on the contact, it offers to hide it instead. ViewMode is handed to the edit form and, together
 * with ContactRelationID, decides which loader View uses.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace QuabeLix.Contacts
{
	public class ContactManager : System.Windows.Forms.UserControl
	{
		#region Controls
		private GridContacts gdContacts;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.SimpleButton sbModContact;
		private DevExpress.XtraEditors.SimpleButton sbDelContact;
		private DevExpress.XtraEditors.SimpleButton sbNewContact;
		private DevExpress.XtraEditors.SimpleButton sbAddContact;
		private System.ComponentModel.Container components;
		#endregion

		#region Events
		public event Events.ContactInsertHandler ContactAdded;
		public event Events.ContactInsertHandler ContactChanged;
		public event Events.ContactIDHandler ContactDeleted;
		#endregion

		#region Property
		public object DataSource
		{
			set
			{
				this.gdContacts.DataSource = value;
			}
		}

		/// <summary>
		/// -1 means the grid is not tied to a team or player, so View loads the plain contact
		/// record.
		/// </summary>
		private int _ContactRelationID = -1;
		public int ContactRelationID
		{
			get { return this._ContactRelationID; }
			set { _ContactRelationID = value; }
		}

		private Enums.ContactsType _ViewMode;
		[Description("Get/Set the View mode")]
		public Enums.ContactsType ViewMode
		{
			get { return this._ViewMode; }
			set { this._ViewMode = value; }
		}
		#endregion

		#region Init
		public ContactManager()
		{
			// Requis pour la prise en charge du Concepteur Windows Form
			InitializeComponent();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gdContacts = new GridContacts();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.sbModContact = new DevExpress.XtraEditors.SimpleButton();
			this.sbNewContact = new DevExpress.XtraEditors.SimpleButton();
			this.sbDelContact = new DevExpress.XtraEditors.SimpleButton();
			this.sbAddContact = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// gdContacts
			// 
			this.gdContacts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gdContacts.Location = new System.Drawing.Point(0, 40);
			this.gdContacts.Name = "gdContacts";
			this.gdContacts.Size = new System.Drawing.Size(464, 368);
			this.gdContacts.TabIndex = 5;
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.sbAddContact);
			this.panelControl1.Controls.Add(this.sbModContact);
			this.panelControl1.Controls.Add(this.sbNewContact);
			this.panelControl1.Controls.Add(this.sbDelContact);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(464, 40);
			this.panelControl1.TabIndex = 6;
			this.panelControl1.Text = "panelControl1";
			// 
			// sbModContact
			// 
			this.sbModContact.Location = new System.Drawing.Point(208, 8);
			this.sbModContact.Name = "sbModContact";
			this.sbModContact.Size = new System.Drawing.Size(104, 23);
			this.sbModContact.TabIndex = 2;
			this.sbModContact.Text = "View contact info";
			this.sbModContact.Click += new System.EventHandler(this.sbModContact_Click);
			// 
			// sbNewContact
			// 
			this.sbNewContact.Location = new System.Drawing.Point(8, 8);
			this.sbNewContact.Name = "sbNewContact";
			this.sbNewContact.Size = new System.Drawing.Size(56, 23);
			this.sbNewContact.TabIndex = 1;
			this.sbNewContact.Text = "New";
			this.sbNewContact.Click += new System.EventHandler(this.sbNewContact_Click);
			// 
			// sbDelContact
			// 
			this.sbDelContact.Location = new System.Drawing.Point(112, 8);
			this.sbDelContact.Name = "sbDelContact";
			this.sbDelContact.Size = new System.Drawing.Size(96, 23);
			this.sbDelContact.TabIndex = 3;
			this.sbDelContact.Text = "Delete  selection";
			this.sbDelContact.Click += new System.EventHandler(this.sbDelContact_Click);
			// 
			// sbAddContact
			// 
			this.sbAddContact.Location = new System.Drawing.Point(64, 8);
			this.sbAddContact.Name = "sbAddContact";
			this.sbAddContact.Size = new System.Drawing.Size(48, 23);
			this.sbAddContact.TabIndex = 4;
			this.sbAddContact.Text = "Add";
			this.sbAddContact.Click += new System.EventHandler(this.sbAddContact_Click);
			// 
			// ContactManager
			// 
			this.Controls.Add(this.gdContacts);
			this.Controls.Add(this.panelControl1);
			this.Name = "ContactManager";
			this.Size = new System.Drawing.Size(464, 408);
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Contact Management
		private void sbNewContact_Click(object sender, EventArgs e)
		{
			Contact tmpContact=new Contact();
			// The form edits tmpContact in place, so the same object is passed to ContactAdded
			// after OK.
			frmContact tmpForm = new frmContact(tmpContact, this.ViewMode);

			if (tmpForm.ShowDialog() == DialogResult.OK)
				if (this.ContactAdded!=null)
					this.ContactAdded(tmpContact);
			tmpForm.Dispose();
		}

		private void sbAddContact_Click(object sender, EventArgs e)
		{
			frmContactsDialog tmpContactDialog = new frmContactsDialog();
			// All means the picker is not limited to one contact kind.
			tmpContactDialog.FilterMode = Enums.ContactDialogFilterMode.All;
			if (tmpContactDialog.ShowDialog() == DialogResult.OK)
			{
				Contact tmpContact = ContactsDB.getContactInfo(tmpContactDialog.CurrentID);
				// An existing contact attached here starts with no sub-type for this relation.
				tmpContact.Type = Enums.ContactsSubType.N_A;
				if (this.ContactAdded!=null)
					this.ContactAdded(tmpContact);
			}
			tmpContactDialog.Dispose();
		}

		private void sbModContact_Click(object sender, EventArgs e)
		{
			if (this.gdContacts.isSelected())
			{
				Contact tmpContact = null;

				// With a relation ID, Staff loads the team-specific record and Player the
				// player-specific one, both keyed by contact ID and relation ID.
				if (ContactRelationID == -1)
					tmpContact = ContactsDB.getContactInfo(this.gdContacts.CurrentContactID);
				else
					if (this.ViewMode == Enums.ContactsType.Staff)
						tmpContact = ContactsDB.getTeamContactInfo(this.gdContacts.CurrentContactID, ContactRelationID);
					else
						if (this.ViewMode == Enums.ContactsType.Player)
							tmpContact = ContactsDB.getPlayerContactInfo(this.gdContacts.CurrentContactID, ContactRelationID);

				frmContact tmpForm = new frmContact(tmpContact, this.ViewMode);
				if (tmpForm.ShowDialog() == DialogResult.OK)
					if (this.ContactChanged != null)
						this.ContactChanged(tmpContact);
				tmpForm.Dispose();
			}
		}

		private void sbDelContact_Click(object sender, EventArgs e)
		{
            // The && short-circuits, so the confirmation box appears only when a row is selected.
            if (this.gdContacts.isSelected() && 
                MessageBox.Show(Contacts_Ressource.getStringValue("ContactManager.DeleteContact"),
                Contacts_Ressource.getStringValue("ContactManager.DeleteContact.Title"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
					int tmpContactID= this.gdContacts.CurrentContactID;

					// Subscribers are told before the database delete, so they are notified even
					// when the delete then fails on dependencies.
					if (this.ContactDeleted!=null)
						this.ContactDeleted(tmpContactID);

					try
					{
						ContactsDB.delContact(tmpContactID);
					}
					catch (Exceptions.DependException)
					{
                        // A DependException means other records still use the contact; hiding
                        // keeps it stored but is offered only with the user's consent. Other
                        // exceptions are not caught here.
                        if (MessageBox.Show(Contacts_Ressource.getStringValue("GLOBAL.DeleteContact.QuestionHide"),
                            Contacts_Ressource.getStringValue("GLOBAL.DeleteContact.QuestionHide.Title"),
                            MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							ContactsDB.hideContact (tmpContactID);
						}
					}
				}
		}
		#endregion
	}
}
