using System.Collections.Generic;
using QuabeLix.Contacts.Enums;

namespace QuabeLix.Contacts
{
	/// <summary>
	/// A contact with its names, its type in a relation, and its e-mails and phones.
	/// </summary>
	public class Contact
	{
        #region Members
        private string _FirstName;
        private string _LastName;
        /// <summary>
        /// An ID of -1 marks a contact not yet stored; isNew relies on this sentinel.
        /// </summary>
        private int _ID = -1;
        private ContactsSubType _Type = ContactsSubType.N_A;
        private List<ContactEmail> _Emails = new List<ContactEmail>();
        private List<ContactPhone> _Phones = new List<ContactPhone>();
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
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }
        public ContactsSubType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        public List<ContactEmail> Emails
        {
            get { return _Emails; }
        }
        public List<ContactPhone> Phones
        {
            get { return _Phones; }
        }
        #endregion
	}
}
