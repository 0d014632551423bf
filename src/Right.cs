/*
 * Base for a plain permission whose identity defaults to the runtime type's full name and which
 * carries no resource.
 */
using System;

namespace Humbaba.Authorization;

public abstract class Right : IHumbabaAuthorize
{
    public virtual string DisplayName => GetType().Name;
    public virtual string IdentityName => GetType().FullName ?? throw new ArgumentNullException(nameof(IdentityName));
    public virtual string? ResourceTypeIdentity => null;
    public virtual string? ResourceValueIdentity => null;


    /// <summary>
    /// Grants only when all three identities match exactly; two nulls compare equal, so a
    /// resource-less right matches a resource-less reference of the same type.
    /// </summary>
    public virtual bool Authorize(IHumbabaAuthorize reference)
    {
        return
            reference.IdentityName == IdentityName &&
            reference.ResourceTypeIdentity == ResourceTypeIdentity &&
            reference.ResourceValueIdentity == ResourceValueIdentity;
    }

    public abstract IHumbabaAuthorize Instantiate();
    public abstract IHumbabaAuthorize Instantiate(string resourceValueIdentity);
}
