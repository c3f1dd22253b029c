/*
 * A resizable tool-window form that hosts a single ContactsDialog filling its client area. It
 * passes CurrentID, FilterMode and Filter straight through to that dialog, keeping no copy of its
 * own.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace QuabeLix.Contacts
{
    /// <summary>
    /// Summary description for frmContactsDialog.
    /// </summary>
    public class frmContactsDialog : System.Windows.Forms.Form
    {
        private QuabeLix.Contacts.ContactsDialog contactsDialog;
        private System.ComponentModel.Container components = null;

        public frmContactsDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the components container is released here; base.Dispose disposes the embedded
            // ContactsDialog with the form's controls.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        private void InitializeComponent()
        {
            this.contactsDialog = new QuabeLix.Contacts.ContactsDialog();
            this.SuspendLayout();
            // 
            // contactsDialog
            // 
            this.contactsDialog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contactsDialog.Location = new System.Drawing.Point(0, 0);
            this.contactsDialog.Name = "contactsDialog";
            this.contactsDialog.Size = new System.Drawing.Size(336, 350);
            this.contactsDialog.TabIndex = 0;
            // 
            // frmContactsDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(336, 350);
            this.Controls.Add(this.contactsDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmContactsDialog";
            this.Text = "Contacts Dialog";
            this.ResumeLayout(false);
        }

        public int CurrentID
        {
            get
            {
                // Read live from the embedded dialog each time, so it reflects whatever that
                // control currently reports.
                return contactsDialog.CurrentID;
            }
        }

        public QuabeLix.Contacts.Enums.ContactDialogFilterMode FilterMode
        {
            get { return contactsDialog.FilterMode; }
            // Both the getter and the setter go to the dialog, so a value set here is read back
            // from the dialog, not from the form.
            set { contactsDialog.FilterMode = value; }
        }

        public string Filter
        {
            set
            {
                // Write-only and forwarded as is; its effect depends entirely on
                // ContactsDialog.Filter.
                contactsDialog.Filter = value;
            }
        }
    }
}
