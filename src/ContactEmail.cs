/*
 * Holds one e-mail address of a contact, along with its own ID, the owning contact's ID and a
 * default flag. An ID of -1 marks an address not yet stored, which isNew reports. The constructors
 * fill nothing, only the owner, or every field.
 */
namespace QuabeLix.Contacts
{
	/// <summary>
	/// Summary description for ContactEmail.
	/// </summary>
	public class ContactEmail
    {
        #region Members
        private string _Email;
        private bool _Default;
        /// <summary>
        /// -1 is the "not stored" marker tested by isNew; a stored row gets its ID through the
        /// four-argument constructor or the setter.
        /// </summary>
        private int _ID = -1;
        private int _ContactID = -1;
        #endregion

        #region Property
        public bool isNew()
        {
            return (this._ID == -1);
        }

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public int ContactID
        {
            get { return _ContactID; }
            set { _ContactID = value; }
        }
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }
        public bool Default
        {
            get { return _Default; }
            set { _Default = value; }
        }
        #endregion

        public ContactEmail()
        {
        }

        /// <summary>
        /// Used for a new address of an existing contact; ID stays -1, so isNew is true.
        /// </summary>
        public ContactEmail(int aContact)
        {
            this.ContactID = aContact;
        }

        public ContactEmail(int aID,int aContact,string aEmail,bool aDefault)
        {
            this.ID = aID;
            this.ContactID = aContact;
            this.Email = aEmail;
            this.Default = aDefault;
        }
	}
}
