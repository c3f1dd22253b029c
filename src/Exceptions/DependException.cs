using System;

namespace QuabeLix.Exceptions
{
    /// <summary>
    /// Thrown when a row can't be deleted because other tables still refer to it.
    /// </summary>
    public class DependException : Exception
    {
    }
}
