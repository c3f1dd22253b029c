/*
 * Delegate signatures for contact events, passing a Contact, an integer ID, or nothing.
 */
namespace QuabeLix.Contacts.Events
{
    public delegate void ContactInsertHandler(QuabeLix.Contacts.Contact co);
    public delegate void ContactIDHandler(int ID);
    public delegate void ContactChangedHandler();
}
