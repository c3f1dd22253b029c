using System;

namespace QuabeLix.Exceptions
{
    /// <summary>
    /// Thrown when an ID is used for an insert but already exists, or for an update but doesn't.
    /// </summary>
    public class InvalidIDException : Exception
    {
        public InvalidIDException(string message) : base(message)
        {
        }
    }
}
