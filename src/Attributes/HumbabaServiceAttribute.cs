/*
 * Marker attribute derived from ServiceAttribute, with each constructor passing its lifetime and
 * optional arguments to the base unchanged; ServiceDiscovererExtent discovers services by this
 * attribute.
 */
using Anum.Miscellaneous.Attributes;
using Microsoft.Extensions.DependencyInjection;

namespace Humbaba.Authorization.Attributes;

public class HumbabaServiceAttribute : ServiceAttribute
{
    public HumbabaServiceAttribute() : base()
    {
    }

    public HumbabaServiceAttribute(ServiceLifetime lifetime) : base(lifetime)
    {
    }

    public HumbabaServiceAttribute(bool optional) : base(optional)
    {
    }

    public HumbabaServiceAttribute(ServiceLifetime lifetime, bool optional) : base(lifetime, optional)
    {
    }
}
