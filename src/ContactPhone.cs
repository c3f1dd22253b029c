/*
 * Holds one phone number of a contact, along with its ID, the owner's ID, a numeric phone type and
 * a default flag. The ID and the phone type both start at -1. isNew reports an ID of -1, which
 * marks a number not yet stored. The constructors set nothing, only the owner, or every field.
 */
namespace QuabeLix.Contacts
{
	/// <summary>
	/// Summary description for ContactPhone.
	/// </summary>
	public class ContactPhone
	{
        #region Members
        private string _Phone;
        private bool _Default;
        private int _ID = -1;
        private int _ContactID = -1;
        /// <summary>
        /// -1 until a type is assigned through the setter or the full constructor.
        /// </summary>
        private int _PhoneType = -1;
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
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }
        public int PhoneType
        {
            get { return _PhoneType; }
            set { _PhoneType = value; }
        }
        public bool Default
        {
            get { return _Default; }
            set { _Default = value; }
        }
        #endregion

        public ContactPhone()
        {
        }

        /// <summary>
        /// For a new number of an existing contact: ID and PhoneType keep -1 and Default stays
        /// false.
        /// </summary>
        public ContactPhone(int aContact)
        {
            this.ContactID = aContact;            
        }

        /// <summary>
        /// Rebuilds a stored number; passing an ID other than -1 makes isNew false.
        /// </summary>
        public ContactPhone(int aID, int aContactID, string aPhone, int aPhoneType, bool aDefault)
        {
            this.ID = aID;
            this.ContactID = aContactID;
            this.Phone = aPhone;
            this.PhoneType = aPhoneType;
            this.Default = aDefault;
        }
	}
}
