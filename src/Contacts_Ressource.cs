/*
 * Offers string lookup as a static call: the static constructor builds one shared instance, and
 * getStringValue passes each name to its inherited getString.
 */
using QuabeLix.Utils;

namespace QuabeLix.Contacts
{
    public class Contacts_Ressource : RessourceMng
    {
        private static Contacts_Ressource instance;

        public Contacts_Ressource()
        {
        }

        static Contacts_Ressource()
        {
            instance = new Contacts_Ressource();
        }

        public static string getStringValue(string name)
        {
            return instance.getString(name);
        }
    }
}
