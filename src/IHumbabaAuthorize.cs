using System;

namespace Humbaba.Authorization;

public interface IHumbabaAuthorize
{
    public string DisplayName { get; }

    /// <summary>
    ///     A unique name / identifier
    /// </summary>
    string IdentityName { get; }

    /// <summary>
    ///     The unique name of the resource Type (not the resource name identifier).
    /// </summary>
    string? ResourceTypeIdentity { get; }

    /// <summary>
    ///     The unique value of the resource. Mostly the forein key of the resource in the database or the phisical
    ///     path of the resource.
    /// </summary>
    string? ResourceValueIdentity { get; }

    /// <summary>
    /// The reference is the required item; the receiver decides whether it grants it.
    /// </summary>
    bool Authorize(IHumbabaAuthorize reference);
    /// <summary>
    /// Instantiate without arguments gives an unbound copy; the string overload binds it to one
    /// resource value.
    /// </summary>
    IHumbabaAuthorize Instantiate();

    IHumbabaAuthorize Instantiate(string resourceValueIdentity);
}

/// <summary>
/// Exposes the identifiers of a resource, for example to match against bound rights and roles.
/// </summary>
public interface IResourceApiData
{
    /// <summary>
    ///     A unique identifier that can be used to identify the resource
    /// </summary>
    string[] IResourceIdentifiers { get; }
}
