using System.ComponentModel;
using System.Windows.Forms;


namespace QuabeLix.Contacts
{
	/// <summary>
	/// Summary description for ContactEdit_Team.
	/// </summary>
    public class ContactEdit_Team : Contacts.ContactEdit
    {
        private System.ComponentModel.IContainer components;

        #region Init
        public ContactEdit_Team() 
		{
			InitializeComponent();
		}

        public ContactEdit_Team(Contact aContact) : base(aContact)
        {
            InitializeComponent();
        }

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
        #endregion

        #region Load
        /// <summary>
        /// Limits the type lookup to rows whose CT_ParentType is the Staff name, so team editors
        /// offer only staff subtypes.
        /// </summary>
        protected override string getTypeFilter()
        {
            // The value is the enum member's name, so the table must store that exact text in
            // CT_ParentType.
            return "CT_ParentType='" + Enums.ContactsType.Staff.ToString() + "'";
        }
        #endregion
    }
}
