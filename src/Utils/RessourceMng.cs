using System.Resources;

namespace QuabeLix.Utils
{
    /// <summary>
    /// Reads the string resources embedded for the derived class's own type.
    /// </summary>
    public class RessourceMng
    {
        private ResourceManager manager;

        public RessourceMng()
        {
            manager = new ResourceManager(GetType());
        }

        public string getString(string name)
        {
            return manager.GetString(name);
        }
    }
}
