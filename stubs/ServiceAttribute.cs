// Stand-in for Anum's ServiceAttribute, written from its callers in src/.
using Microsoft.Extensions.DependencyInjection;

namespace Anum.Miscellaneous.Attributes;

/// <summary>
/// Marks a service for ServiceDiscoverer; a null Lifetime means the discoverer's default.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
public class ServiceAttribute : Attribute
{
    public ServiceAttribute()
    {
    }

    public ServiceAttribute(ServiceLifetime lifetime)
    {
        Lifetime = lifetime;
    }

    public ServiceAttribute(bool optional)
    {
        Optional = optional;
    }

    public ServiceAttribute(ServiceLifetime lifetime, bool optional)
    {
        Lifetime = lifetime;
        Optional = optional;
    }

    public ServiceLifetime? Lifetime { get; }

    public bool Optional { get; }
}
