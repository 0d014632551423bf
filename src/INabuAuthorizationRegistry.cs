/*
 * Lookup contract for registered authorization objects: by one identity key, by several keys at
 * once, or by concrete type.
 */
namespace Humbaba.Authorization;

public interface INabuAuthorizationRegistry
{
    IHumbabaAuthorize? this[string key] { get; }
    
    IHumbabaAuthorize?[] this[params string[] keys] { get;  } 
    
    IHumbabaAuthorize? GetInstance<T>() where T : class, IHumbabaAuthorize, new();
}
