/*
 * Role scoped to resource type T; UpdateRights stores the resource value before delegating, so the
 * value is kept even when the rights array is null.
 */
namespace Humbaba.Authorization;

public abstract class RoleOn<T> : Role
{
    private string? _resourceValueIdentity;
    public override string ResourceTypeIdentity => typeof(T).FullName!;
    public override string? ResourceValueIdentity => _resourceValueIdentity;

    public override void UpdateRights(Right[] rights, string? resourceStringValue)
    {
        _resourceValueIdentity = resourceStringValue;
        base.UpdateRights(rights, resourceStringValue);
    }
}
