using System.Text.RegularExpressions;

namespace QuabeLix.Utils
{
    public class ConvertUtils
    {
        /// <summary>
        /// A name, one @, and a domain with at least one dot, with no spaces anywhere.
        /// </summary>
        public static bool isValidEmail(string email)
        {
            return Regex.IsMatch(email, @"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$");
        }
    }
}
