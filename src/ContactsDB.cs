/*
 * Reads and writes contacts, their e-mails and their phones as rows of one data set shared with
 * QuabeLixDB, and converts between those rows and Contact, ContactEmail and ContactPhone objects.
 * The static constructor takes that set and sets TransactionDone. Every write ends with Save,
 * which pushes the three contact tables through QuabeLixDB.updateTables unless OpenTransaction has
 * cleared the flag, in which case CloseTransaction writes once at the end. InsertContact and
 * UpdateContact write the contact row first, so its ID is known, and then sync its e-mails and
 * phones: listed items are inserted or updated, and stored rows the object no longer lists are
 * deleted.
 */
using System;
using System.Collections;
using System.Data;
using QuabeLix.Contacts.Enums;
using QuabeLix.Database;
using QuabeLix.Exceptions;

namespace QuabeLix.Contacts
{
    /// <summary>
    /// Static data access for contacts and their e-mails and phones. Every method works on the
    /// shared data set from QuabeLixDB, so instances carry no state of their own.
    /// </summary>
    public class ContactsDB
    {
        //Inner variables.
        protected static DataSet dtDB;

        /// <summary>
        /// True outside a transaction. While it is false, Save does nothing and all edits stay only
        /// in the in-memory data set until CloseTransaction.
        /// </summary>
        private static bool TransactionDone;

        //Constructor.
        public ContactsDB()
        {
        }

        /// <summary>
        /// Runs once before any static member is first used, so Save writes immediately unless a
        /// transaction has been opened.
        /// </summary>
        static ContactsDB()
        {
            TransactionDone = true;
            initDB();
        }

        //Reset the DB
        public static void ResetDB()
        {
            // Dropping the reference first makes initDB fetch QuabeLixDB.curDataSet again, so the
            // class follows whatever set QuabeLixDB holds at this moment.
            dtDB = null;
            initDB();
        }

        public static void CloseDB()
        {
            // Every other method reads dtDB, so after this call initDB or ResetDB must run before
            // any of them, or they fail with a NullReferenceException.
            dtDB = null;
        }

        public static void initDB()
        {
            // Does nothing when a set is already held, so a second call keeps the first reference.
            if (dtDB == null)
            {
                // Keeps a reference to the shared set, not a copy. Rows changed here are the ones
                // QuabeLixDB writes.
                dtDB = QuabeLixDB.curDataSet;
            }
        }


        public static void OpenTransaction()
        {
            // Every insert, update and delete after this skips writing until CloseTransaction.
            // Calls do not nest: a single CloseTransaction ends any number of opens.
            TransactionDone = false;
        }

        public static void CloseTransaction()
        {
            TransactionDone = true;
            // The flag must be set before this call, or Save would still skip the write.
            Save();
        }

        //Save Datatable
        public static void Save()
        {
            if (TransactionDone)
            {
                // Writes all three contact tables on every call, whichever of them changed.
                QuabeLixDB.updateTables(new[] { "tblContactEmails", "tblContactPhones", "tblContacts" });
            }
        }

        #region Contact Methods
        /// <summary>
        /// Throws InvalidIDException when co.ID already names a row.
        /// </summary>
        public static void InsertContact(Contact co)
        {
            //Create a new contact.
            if (!(validContactID(co.ID)))
            {
                DataRow dr = dtDB.Tables["tblContacts"].NewRow();

                setContactdata(co, ref dr);

                dtDB.Tables["tblContacts"].Rows.Add(dr);

                // The table gave the new row its key. Inside an open transaction Save writes
                // nothing yet.
                Save();
                co.ID = int.Parse(dr["CO_ID"].ToString());

                // These calls must follow the ID read above, because they copy co.ID into each
                // e-mail and phone as its ContactID.
                saveEmails(co);
                savePhones(co);
            }
            else
                throw new InvalidIDException("InsertContact: Invalid ID. Already exists");
        }

        /// <summary>
        /// Throws InvalidIDException when co.ID has no row. It replaces the names on the row, then
        /// makes the stored e-mails and phones match co's lists.
        /// </summary>
        public static void UpdateContact(Contact co)
        {
            //Update an existing contact.
            if (validContactID(co.ID))
            {

                DataRow dr = dtDB.Tables["tblContacts"].Rows.Find(co.ID);

                // BeginEdit holds the new values as a proposed version until EndEdit commits them,
                // so change events and constraint checks see the whole edit at once.
                dr.BeginEdit();

                setContactdata(co, ref dr);

                dr.EndEdit();

                Save();
                saveEmails(co);
                savePhones(co);
            }
            else
                throw new InvalidIDException("UpdateContact: Invalid ID. doesn't exists");
        }

        private static void setContactdata(Contact co, ref DataRow dr)
        {
            // New contacts leave CO_ID unset so the table assigns it. InsertContact reads it back
            // from the row.
            if (!(co.isNew()))
                dr["CO_ID"] = co.ID;
            dr["CO_FirstName"] = co.FirstName;
            dr["CO_LastName"] = co.LastName;
        }

        /// <summary>
        /// Syncs the stored e-mails to co.Emails in two passes. First each listed e-mail is
        /// inserted or updated, and its ID goes into del; a new e-mail's ID is the one InsertEmail
        /// just assigned. Then each stored e-mail of the contact whose ID is not in del is deleted.
        /// Example: stored IDs 5, 6 and 7; co.Emails holds 5 and a new e-mail that becomes 9; del
        /// is {5, 9}, so 6 and 7 are deleted.
        /// </summary>
        private static void saveEmails(Contact co)
        {
            var del = new Hashtable();

            foreach (ContactEmail mail in co.Emails)
            {
                mail.ContactID = co.ID;
                if (mail.isNew())
                    InsertEmail(mail);
                else
                    UpdateEmail(mail);
                // Added after the insert, so a new e-mail enters with its assigned ID. Two listed
                // e-mails with the same ID make Hashtable.Add throw ArgumentException.
                del.Add(mail.ID, mail.ID);
            }
            // The view sits over a copy of the table, so deleting rows from dtDB inside the loop
            // does not change the rows or the count the loop walks.
            DataView view = getEmailsList(co.ID);
            for (int i = 0; i < view.Count; i++)
            {
                var Emailid = int.Parse(view[i]["CE_ID"].ToString());

                if (!(del.ContainsKey(Emailid)))
                    delEmail(Emailid);
            }
        }

        /// <summary>
        /// Runs the same two passes as saveEmails, for co.Phones and tblContactPhones.
        /// </summary>
        private static void savePhones(Contact co)
        {
            var del = new Hashtable();

            foreach (ContactPhone phone in co.Phones)
            {
                phone.ContactID = co.ID;
                if (phone.isNew())
                    InsertPhone(phone);
                else
                    UpdatePhone(phone);
                del.Add(phone.ID, phone.ID);
            }
            DataView view = getPhonesList(co.ID);
            for (int i = 0; i < view.Count; i++)
            {
                var Phoneid = int.Parse(view[i]["CP_ID"].ToString());

                if (!(del.ContainsKey(Phoneid)))
                    delPhone(Phoneid);
            }
        }

        /// <summary>
        /// Unknown IDs are ignored. A contact that another table references raises DependException
        /// instead; hideContact only flags a contact. Delete marks the row Deleted in the data set,
        /// and Save then writes it.
        /// </summary>
        public static void delContact(int ContactID)
        {
            if (validContactID(ContactID))
            {
                //Check for dependence.
                if (ValidDeleteContactTask(ContactID))
                {
                    dtDB.Tables["tblContacts"].Rows.Find(ContactID).Delete();

                    Save();
                }
                //Invalid delete action.
                else
                    throw new DependException();
            }
        }

        //========================================================================================
        //A contact may only be deleted when no other table refers to it.
        //========================================================================================
        public static bool ValidDeleteContactTask(int ContactID)
        {
            //Dependent tables.
            if (dtDB.Tables["tblActivitiesAttendies"].Select("CO_ID=" + ContactID.ToString()).Length > 0) return false;
            if (dtDB.Tables["tblTeamContacts"].Select("CO_ID=" + ContactID.ToString()).Length > 0) return false;
            if (dtDB.Tables["tblPracticeSessionsRoster"].Select("CO_ID=" + ContactID.ToString()).Length > 0) return false;
            if (dtDB.Tables["tblPracticeSessionsStaff"].Select("CO_ID=" + ContactID.ToString()).Length > 0) return false;
            if (dtDB.Tables["tblPlayerContacts"].Select("CO_ID=" + ContactID.ToString()).Length > 0) return false;

            // Reached only when none of the five tables has a row with this CO_ID. Each check
            // builds a filter such as CO_ID=42 for DataTable.Select and stops at the first table
            // with a match.
            return true;
        }

        /// <summary>
        /// Soft delete: the row stays and CO_Deleted is set, so rows in other tables that refer to
        /// it remain intact. The ContactsDialog queries require CO_Deleted=FALSE, so a hidden
        /// contact drops out of them. Unknown IDs are ignored.
        /// </summary>
        public static void hideContact(int ContactID)
        {
            if (validContactID(ContactID))
            {
                DataRow dr = dtDB.Tables["tblContacts"].Rows.Find(ContactID);

                dr.BeginEdit();
                dr["CO_Deleted"] = true;
                dr.EndEdit();

                Save();
            }
        }

        /// <summary>
        /// Returns a new, empty Contact rather than null when the ID has no row.
        /// </summary>
        public static Contact getContactInfo(int ContactID)
        {
            Contact co = new Contact();
            if (validContactID(ContactID))
            {
                co.ID = ContactID;
                setContactObject(co);
            }
            return co;
        }

        /// <summary>
        /// Fills the given object in place. When co.ID has no row, co is left unchanged.
        /// </summary>
        public static void getContactInfo(Contact co)
        {
            if (validContactID(co.ID))
            {
                setContactObject(co);
            }
        }

        private static void setContactObject(Contact co)
        {
            // Rows.Find looks the row up by primary key. Both callers check validContactID first,
            // so the row exists.
            DataRow contactDR = dtDB.Tables["tblContacts"].Rows.Find(co.ID);

            co.ID = int.Parse(contactDR["CO_ID"].ToString());
            co.FirstName = (contactDR["CO_FirstName"].ToString());
            co.LastName = (contactDR["CO_LastName"].ToString());
        }

        public static Contact getTeamContactInfo(int ContactID, int TeamID)
        {
            Contact co = new Contact();

            if (validContactID(ContactID))
            {
                DataRow contactDR = dtDB.Tables["tblContacts"].Rows.Find(ContactID);

                co.ID = int.Parse(contactDR["CO_ID"].ToString());
                co.FirstName = (contactDR["CO_FirstName"].ToString());
                co.LastName = (contactDR["CO_LastName"].ToString());

                // The key array order, team then contact, must match the order of tblTeamContacts'
                // primary key columns. If the contact is not linked to this team, Find returns
                // null and the next line throws.
                DataRow teamcontactDR = dtDB.Tables["tblTeamContacts"].Rows.Find(new object[] { TeamID, ContactID });

                // Enum.Parse also accepts numeric text, so a stored CT_ID of 2 maps to the
                // ContactsSubType member whose value is 2.
                co.Type = (ContactsSubType)Enum.Parse(typeof(ContactsSubType), teamcontactDR["CT_ID"].ToString());
            }
            return co;
        }

        public static Contact getPlayerContactInfo(int ContactID, int PlayerID)
        {
            var co = new Contact();

            if (validContactID(ContactID))
            {
                DataRow contactDR = dtDB.Tables["tblContacts"].Rows.Find(ContactID);

                co.ID = int.Parse(contactDR["CO_ID"].ToString());
                co.FirstName = (contactDR["CO_FirstName"].ToString());
                co.LastName = (contactDR["CO_LastName"].ToString());

                // The key order is player then contact. If the contact is not linked to this
                // player, Find returns null and the next line throws.
                DataRow playercontactDR = dtDB.Tables["tblPlayerContacts"].Rows.Find(new object[] { PlayerID, ContactID });

                co.Type = (ContactsSubType)Enum.Parse(typeof(ContactsSubType), playercontactDR["CT_ID"].ToString());
            }
            return co;
        }

        public static bool validContactID(int ContactID)
        {
            // Rows.Contains searches on the primary key, so tblContacts must have one; the Find
            // calls elsewhere rely on the same key.
            return dtDB.Tables["tblContacts"].Rows.Contains(ContactID);
        }
        #endregion

        #region Emails Methods
        /// <summary>
        /// Throws InvalidIDException if email.ID already names a row. After Add and Save, the CE_ID
        /// the table assigned is copied back into email.ID, and saveEmails then records it.
        /// </summary>
        public static void InsertEmail(ContactEmail email)
        {
            //Create a new email.
            if (!(validEmailID(email.ID)))
            {
                DataRow dr = dtDB.Tables["tblContactEmails"].NewRow();

                setEmaildata(email, ref dr);

                dtDB.Tables["tblContactEmails"].Rows.Add(dr);

                Save();
                email.ID = int.Parse(dr["CE_ID"].ToString());
            }
            else
                throw new InvalidIDException("InsertEmail: Invalid ID. Already exists");
        }

        public static void UpdateEmail(ContactEmail email)
        {
            //Update an existing email.
            if (validEmailID(email.ID))
            {

                DataRow dr = dtDB.Tables["tblContactEmails"].Rows.Find(email.ID);

                dr.BeginEdit();

                setEmaildata(email, ref dr);

                dr.EndEdit();

                Save();
            }
            else
                throw new InvalidIDException("UpdateEmail: Invalid ID. doesn't exists");
        }

        private static void setEmaildata(ContactEmail email, ref DataRow dr)
        {
            // New e-mails leave CE_ID unset so the table assigns it. InsertEmail reads it back
            // from the row.
            if (!(email.isNew()))
                dr["CE_ID"] = email.ID;
            // CO_ID ties the e-mail to its contact. saveEmails sets ContactID before it calls
            // here.
            dr["CO_ID"] = email.ContactID;
            dr["CE_Email"] = email.Email;
            dr["CE_Default"] = email.Default;
        }

        /// <summary>
        /// Unknown IDs are ignored.
        /// </summary>
        public static void delEmail(int EmailID)
        {
            if (validEmailID(EmailID))
            {
                dtDB.Tables["tblContactEmails"].Rows.Find(EmailID).Delete();
                Save();
            }
        }

        /// <summary>
        /// Returns an empty ContactEmail when the ID has no row.
        /// </summary>
        public static ContactEmail getEmailInfo(int EmailID)
        {
            ContactEmail email = new ContactEmail();
            if (validEmailID(EmailID))
            {
                DataRow dr = dtDB.Tables["tblContactEmails"].Rows.Find(EmailID);

                email.ID = int.Parse(dr["CE_ID"].ToString());
                email.ContactID = int.Parse(dr["CO_ID"].ToString());
                email.Email = dr["CE_Email"].ToString();
                // CE_Default must hold a value. bool.Parse takes the text True or False that a
                // bool cell gives, and throws FormatException on the empty text of a null cell.
                email.Default = bool.Parse(dr["CE_Default"].ToString());
            }
            return email;
        }

        public static bool validEmailID(int EmailID)
        {
            return dtDB.Tables["tblContactEmails"].Rows.Contains(EmailID);
        }

        public static DataView getEmailsList(int ContactID)
        {
            //Create working copy.
            DataTable dt = dtDB.Tables["tblContactEmails"].Copy();
            // Callers get a view over a copy. Filtering or editing the view leaves dtDB untouched,
            // and later changes to dtDB do not show in it.
            DataView view = new DataView(dt);

            // ContactID is an int, so the filter is always a plain comparison such as CO_ID=42.
            view.RowFilter = "CO_ID=" + ContactID.ToString();

            return view;
        }

        #endregion

        #region Phones
        /// <summary>
        /// Follows the same steps as InsertEmail: the table assigns CP_ID, which is copied back
        /// into phone.ID for savePhones.
        /// </summary>
        public static void InsertPhone(ContactPhone phone)
        {
            //Create a new phone.
            if (!(validPhoneID(phone.ID)))
            {
                DataRow dr = dtDB.Tables["tblContactPhones"].NewRow();

                setPhonedata(phone, ref dr);

                dtDB.Tables["tblContactPhones"].Rows.Add(dr);

                Save();
                phone.ID = int.Parse(dr["CP_ID"].ToString());
            }
            else
                throw new InvalidIDException("InsertPhone: Invalid ID. Already exists");
        }

        public static void UpdatePhone(ContactPhone phone)
        {
            //Update an existing phone.
            if (validPhoneID(phone.ID))
            {
                DataRow dr = dtDB.Tables["tblContactPhones"].Rows.Find(phone.ID);

                dr.BeginEdit();

                setPhonedata(phone, ref dr);

                dr.EndEdit();

                Save();
            }
            else
                throw new InvalidIDException("UpdatePhone: Invalid ID. doesn't exists");
        }

        private static void setPhonedata(ContactPhone phone, ref DataRow dr)
        {
            // New phones leave CP_ID unset so the table assigns it. InsertPhone reads it back
            // from the row.
            if (!(phone.isNew()))
                dr["CP_ID"] = phone.ID;
            dr["CO_ID"] = phone.ContactID;
            dr["CP_Phone"] = phone.Phone;
            // PT_ID stores the phone type as an integer, and getPhoneInfo reads it back with
            // int.Parse.
            dr["PT_ID"] = phone.PhoneType;
            dr["CP_Default"] = phone.Default;
        }

        /// <summary>
        /// Unknown IDs are ignored.
        /// </summary>
        public static void delPhone(int PhoneID)
        {
            if (validPhoneID(PhoneID))
            {
                dtDB.Tables["tblContactPhones"].Rows.Find(PhoneID).Delete();
                Save();
            }
        }

        /// <summary>
        /// Returns an empty ContactPhone when the ID has no row. Like CE_Default, CP_Default must
        /// not be null.
        /// </summary>
        public static ContactPhone getPhoneInfo(int PhoneID)
        {
            ContactPhone phone = new ContactPhone();
            if (validPhoneID(PhoneID))
            {
                DataRow dr = dtDB.Tables["tblContactPhones"].Rows.Find(PhoneID);

                phone.ID = int.Parse(dr["CP_ID"].ToString());
                phone.ContactID = int.Parse(dr["CO_ID"].ToString());
                phone.Phone = dr["CP_Phone"].ToString();
                phone.PhoneType = int.Parse(dr["PT_ID"].ToString());
                phone.Default = bool.Parse(dr["CP_Default"].ToString());
            }
            return phone;
        }

        public static bool validPhoneID(int PhoneID)
        {
            return dtDB.Tables["tblContactPhones"].Rows.Contains(PhoneID);
        }

        public static DataView getPhonesList(int ContactID)
        {
            //Create working copy.
            DataTable dt = dtDB.Tables["tblContactPhones"].Copy();
            // Works on a copy for the same reason as getEmailsList. savePhones relies on this
            // while it deletes rows.
            DataView view = new DataView(dt);

            view.RowFilter = "CO_ID=" + ContactID.ToString();

            return view;
        }

        #endregion
    }

}
