/*
 * Hosts a contact editor control in a fixed tool window. Each constructor first builds the form's
 * designer layout, then adds the editor that its arguments select.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using QuabeLix.Contacts.Enums;
namespace QuabeLix.Contacts
{
	public class frmContact : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;


		public frmContact()
		{
			InitializeComponent();
			
			ContactEdit ce = new ContactEdit();
			// Only this editor is docked to fill the form. The editors added by the other
			// constructors keep their own size and position.
			ce.Dock=DockStyle.Fill;
			Controls.Add(ce);
		}

		public frmContact(Contact co)
		{
			InitializeComponent();
			ContactBaseEdit ce = new ContactBaseEdit(co);
			Controls.Add(ce);
		}

		public frmContact(Contact co, ContactsType coType)
		{
			InitializeComponent();
            ContactBaseEdit ce = null;
			// ContactEdit_Team and ContactEdit_Player are held as ContactBaseEdit, so both derive
			// from it. Any other coType leaves ce null when it reaches Controls.Add.
			switch (coType)
			{
                case ContactsType.Global:
                    ce = new ContactBaseEdit(co);
                    break;

                case ContactsType.Staff:
					ce = new ContactEdit_Team (co);
					break;
				
				case ContactsType.Player:

					ce = new ContactEdit_Player (co);
					break;
			}
			Controls.Add(ce);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(556, 278);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmContact";
			this.Text = "frmContact";
		}
		#endregion
	}
}
