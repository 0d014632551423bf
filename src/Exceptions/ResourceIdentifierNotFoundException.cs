/*
 * Exception with a fixed message for a missing resource identifier.
 */
using System;

namespace Humbaba.Authorization.Exceptions;

public class ResourceIdentifierNotFoundException : Exception
{
    public ResourceIdentifierNotFoundException() : base("Resource identifier not found")
    {
    }
}
