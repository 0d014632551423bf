/*
 * Right scoped to resource type T, with a settable resource value that takes part in matching.
 */
namespace Humbaba.Authorization;

public abstract class RightOn<T> : Right
{
    public override string ResourceTypeIdentity => typeof(T).FullName!;

    public override string? ResourceValueIdentity => ResourceValue;

    public string? ResourceValue { get; set; }
}
