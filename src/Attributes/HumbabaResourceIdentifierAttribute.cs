/*
 * Marks a property or parameter as carrying a resource identifier, with an optional resource name
 * stored as given.
 */
using System;

namespace Humbaba.Authorization.Attributes;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
public class HumbabaResourceIdentifierAttribute : Attribute
{
    public HumbabaResourceIdentifierAttribute(string resourceName = "")
    {
        ResourceName = resourceName;
    }

    public string ResourceName { get; }
}
