/*
 * Adds this library's assembly to the discoverer's definition and implementation assemblies, then
 * asks it to register types marked with HumbabaServiceAttribute, passing Transient as the lifetime
 * argument.
 */
using System.Reflection;
using Anum.Ioc;
using Anum.Miscellaneous;
using Anum.Miscellaneous.Attributes;
using Humbaba.Authorization.Attributes;
using Humbaba.Authorization.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Humbaba.Authorization;

public static class ServiceDiscovererExtent
{
    public static void DiscoverHumbabaServices(this ServiceDiscoverer discoverer)
    {
        discoverer.Context.DefinitionsAssemblies.Add(typeof(RoleFactory).Assembly);
        discoverer.Context.ImplementationsAssemblies.Add(typeof(RoleFactory).Assembly);
        discoverer.DiscoveringServices<HumbabaServiceAttribute>(ServiceLifetime.Transient);
    }
}
