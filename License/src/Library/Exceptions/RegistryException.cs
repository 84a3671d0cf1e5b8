/*
 * Exception type whose two constructors pass a message, and optionally an inner exception, to
 * Exception.
 */
using System;

namespace License.Library.Exceptions;

public class RegistryException : Exception
{
    public RegistryException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public RegistryException(string message) : base(message)
    {
    }
}
