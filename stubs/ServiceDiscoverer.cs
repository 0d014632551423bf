// Stand-in for Anum's ServiceDiscoverer, written from its callers in src/.
using System.Reflection;
using Anum.Miscellaneous.Attributes;
using Microsoft.Extensions.DependencyInjection;

namespace Anum.Ioc;

/// <summary>
/// Registers into a service collection the types of DefinitionsAssemblies marked with an attribute.
/// </summary>
public class ServiceDiscoverer
{
    private readonly IServiceCollection _services;

    public ServiceDiscoverer(IServiceCollection services)
    {
        _services = services;
    }

    public ServiceDiscovererContext Context { get; } = new();

    /// <summary>
    /// A concrete class is registered as itself. An interface or abstract class is registered
    /// against each concrete class of ImplementationsAssemblies that derives from it, an open
    /// generic one in each closed form that class implements.
    /// </summary>
    public void DiscoveringServices<TAttribute>(ServiceLifetime defaultLifetime) where TAttribute : ServiceAttribute
    {
        Type[] implementations = Context.ImplementationsAssemblies.Distinct().SelectMany(a => a.GetTypes())
            .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition).ToArray();
        foreach (Type definition in Context.DefinitionsAssemblies.Distinct().SelectMany(a => a.GetTypes()))
        {
            TAttribute? attribute = definition.GetCustomAttribute<TAttribute>();
            if (attribute == null)
                continue;
            ServiceLifetime lifetime = attribute.Lifetime ?? defaultLifetime;
            if (!definition.IsAbstract)
            {
                _services.Add(new ServiceDescriptor(definition, definition, lifetime));
                continue;
            }

            foreach (Type implementation in implementations)
                foreach (Type service in Supertypes(implementation).Where(s =>
                             s == definition || (s.IsGenericType && s.GetGenericTypeDefinition() == definition)))
                    _services.Add(new ServiceDescriptor(service, implementation, lifetime));
        }
    }

    private static IEnumerable<Type> Supertypes(Type type)
    {
        for (Type? baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            yield return baseType;
        foreach (Type implemented in type.GetInterfaces())
            yield return implemented;
    }
}

public class ServiceDiscovererContext
{
    public List<Assembly> DefinitionsAssemblies { get; } = new();

    public List<Assembly> ImplementationsAssemblies { get; } = new();
}
