using System.ComponentModel;
using System.Windows.Forms;
using QuabeLix.Utils;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace QuabeLix.Contacts
{
	/// <summary>
	/// Summary description for ContactEdit_Player.
	/// </summary>
    public class ContactEdit_Player : Contacts.ContactEdit
    {
        private System.ComponentModel.IContainer components;

        #region Init
        public ContactEdit_Player() 
		{
			InitializeComponent();
		}

        public ContactEdit_Player(Contact aContact) : base(aContact)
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
        /// Limits the type lookup to rows whose CT_ParentType is the Player name, so only player
        /// contact subtypes can be chosen.
        /// </summary>
        protected override string getTypeFilter()
        {
            // The filter compares against the enum's name text, so renaming the Player member
            // changes which rows match.
            return "CT_ParentType='" + Enums.ContactsType.Player.ToString() + "'";
        }
        #endregion
    }
}
