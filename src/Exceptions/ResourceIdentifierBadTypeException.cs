/*
 * Exception for a resource identifier that exists but is neither a string nor an
 * IEnumerable<string>.
 */
using System;

namespace Humbaba.Authorization.Exceptions;

public class ResourceIdentifierBadTypeException : Exception
{
    public ResourceIdentifierBadTypeException() : base(
        "Resource identifier found but with type different than string or IEnumerable<string>")
    {
    }
}
