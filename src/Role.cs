/*
 * Base for a role that grants a reference when any of its rights authorizes it; with no rights it
 * grants nothing.
 */
using System.Linq;

namespace Humbaba.Authorization;

public abstract class Role : IHumbabaAuthorize
{
    public virtual string DisplayName => GetType().Name;
    public virtual string IdentityName => GetType().FullName ?? throw new ArgumentNullException(nameof(IdentityName));
    public virtual string? ResourceTypeIdentity => null;
    public virtual string? ResourceValueIdentity => null;
    public virtual Right[] Rights { get; protected set; } = Array.Empty<Right>();


    public virtual bool Authorize(IHumbabaAuthorize reference)
    {
        return Rights.Any(r => r.Authorize(reference));
    }

    /// <summary>
    /// A null rights array keeps the current rights; the resource string is ignored here, and
    /// RoleOn overrides this to store it.
    /// </summary>
    public virtual void UpdateRights(Right[] rights, string? resourceStringValue)
    {
        Rights = rights ?? Rights;
    }

    public abstract IHumbabaAuthorize Instantiate();
    public abstract IHumbabaAuthorize Instantiate(string resourceValueIdentity);
}
