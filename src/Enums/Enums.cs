/*
 * Enumerations for the contacts module. GridContactMode picks the GridContacts view and its
 * grouping, and frmContactsDialog passes ContactDialogFilterMode through to its embedded dialog.
 */
namespace QuabeLix.Contacts.Enums
{
    public enum ContactDialogFilterMode { All = 0, Global = 1, Player_Contact = 2, Team_Contact = 3, Player = 4 };

    public enum ContactGroups { Player_Contact = 0, Team_Contact = 1, Player = 2, Others = 3 };

    public enum GridContactMode : int { Team = 0, Card = 1, Group = 2 };

    public enum ContactsSubType { N_A = 0, AssistCoach = 1, Coach = 2, Father = 3, Manager = 4, Mother = 5, OtherParent = 6, Owner = 7, Secretary = 8 };
	
    public enum ContactsType { N_A = 0, Player = 1, Staff = 2, Global = 3 }
}
