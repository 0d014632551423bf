/*
 * Gives the tests their own resource, rights and roles: ReadDoc on a Doc, the global right Admin,
 * the Reader role whose rights come from ReaderRights, and Boss, a global role whose rights are
 * passed in directly. Service returns whatever Roles holds for any user; ListingService adds a
 * fixed resource list.
 */
using System.Security.Claims;
using Humbaba.Authorization.Services;

namespace Humbaba.Authorization.Tests;

// The caller's side: its resource, rights, roles, rights factories and service.
public class Doc
{
}

public class ReadDoc : RightOn<Doc>
{
    public override IHumbabaAuthorize Instantiate() => new ReadDoc();
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new ReadDoc { ResourceValue = resourceValueIdentity };
}

public class Admin : Right
{
    public override IHumbabaAuthorize Instantiate() => new Admin();
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new Admin();
}

public class Reader : RoleOn<Doc>
{
    public override IHumbabaAuthorize Instantiate() => new Reader();
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new Reader();
}

public class Boss : Role
{
    /// <summary>
    /// Sets Rights directly, since no rights factory exists for Boss; new Boss() keeps the default
    /// Rights and so, as the tests check, authorizes nothing.
    /// </summary>
    public Boss(params Right[] rights) => Rights = rights;
    public Boss() { }
    public override IHumbabaAuthorize Instantiate() => new Boss();
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new Boss();
}

public class ReaderRights : IRightsFactory<Reader>
{
    public Task<Right[]> GetRights(string? resourceValueIdentity = default) =>
        Task.FromResult(new Right[] { new ReadDoc { ResourceValue = resourceValueIdentity } });
}

public class Service : AbstractHumbabaAuthorizationService
{
    public Role[] Roles { get; set; } = Array.Empty<Role>();
    protected override Task<Role[]> GetUserRoles(ClaimsPrincipal? user = default) => Task.FromResult(Roles);
}

public class ListingService : Service
{
    /// <summary>
    /// GetAuthorizedResources keeps this order when it filters.
    /// </summary>
    public override Task<IEnumerable<string>> GetAllResources() => Task.FromResult<IEnumerable<string>>(new[] { "3", "5", "7" });
}
