using System.Collections.Concurrent;
using System.Reflection;

namespace Humbaba.Authorization;

public class NabuAuthorizationRegistry : INabuAuthorizationRegistry
{

    public IHumbabaAuthorize? this[string key]
    {
        get
        {
            // Returns null rather than throwing when no entry is registered under the key.
            _registeredAuthorisations.TryGetValue(key, out IHumbabaAuthorize? result);
            return result;
        }
    }

    /// <summary>
    /// Unknown keys are dropped, so the result can be shorter than the keys passed and positions do
    /// not line up with them.
    /// </summary>
    public IHumbabaAuthorize?[] this[params string[] keys]
    {
        get => keys.Select(k => this[k]).Where(a => a != null).ToArray();
    }

    public void Register(IHumbabaAuthorize authorize)
    {
        // Keyed by IdentityName, so registering a second instance with the same name replaces the
        // first.
        _registeredAuthorisations[authorize.IdentityName] = authorize;
    }

    private readonly ConcurrentDictionary<string, IHumbabaAuthorize> _registeredAuthorisations = new();

    public async Task RegisterAllNabuAuthorizeFromAssemblies(params Assembly[] assemblies) => await Task.Run(() =>
    {
        // Matches by the interface's simple name; abstract and open generic bases such as Right or
        // RightOn<T> implement it too and are skipped, every other match must be instantiable with
        // a parameterless constructor.
        foreach (Type type in assemblies.SelectMany(a => a.GetTypes()).Where(t => t.GetInterface(nameof(IHumbabaAuthorize)) != null && !t.IsAbstract && !t.ContainsGenericParameters))
        {
            ConstructorInfo? constructor = type.GetConstructor(Array.Empty<Type>());
            // One concrete type without a parameterless constructor aborts the scan; instances built
            // before it stay registered.
            if (constructor == null)
                throw new ArgumentException($"{type.FullName} don't have parameterless constructor");
            IHumbabaAuthorize instance = (IHumbabaAuthorize)constructor.Invoke(Array.Empty<object>());
            Register(instance);
        }
    });

    /// <summary>
    /// Returns the first entry whose value is a T, so with several matches which one comes back
    /// depends on dictionary enumeration order.
    /// </summary>
    IHumbabaAuthorize? INabuAuthorizationRegistry.GetInstance<T>() => _registeredAuthorisations.FirstOrDefault(e => e.Value is T).Value;
}
