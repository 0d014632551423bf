/*
 * Models a document example: rights to read or edit one document and to administrate, roles
 * holding them, and factories giving each role its rights bound to the role's document. The
 * service turns a user's role claims into roles. It looks each name up in a registry that must
 * first finish its one-time scan of this assembly, then lets RoleFactory build the role with its
 * optional document.
 */
using System.Security.Claims;
using Humbaba.Authorization.Services;

namespace Humbaba.Authorization.Example;

public class Document
{
    public static readonly string[] All = { "doc-1", "doc-2", "doc-3" };
}

public class Read : RightOn<Document>
{
    public override IHumbabaAuthorize Instantiate() => new Read();
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new Read { ResourceValue = resourceValueIdentity };
}

public class Edit : RightOn<Document>
{
    public override IHumbabaAuthorize Instantiate() => new Edit();
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new Edit { ResourceValue = resourceValueIdentity };
}

public class Administrate : Right
{
    public override IHumbabaAuthorize Instantiate() => new Administrate();
    /// <summary>
    /// The document argument is dropped, since Administrate derives from Right and not RightOn.
    /// </summary>
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new Administrate();
}

public class Reader : RoleOn<Document>
{
    public override IHumbabaAuthorize Instantiate() => new Reader();
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new Reader();
}

public class Editor : RoleOn<Document>
{
    public override IHumbabaAuthorize Instantiate() => new Editor();
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new Editor();
}

public class Administrator : Role
{
    public override IHumbabaAuthorize Instantiate() => new Administrator();
    public override IHumbabaAuthorize Instantiate(string resourceValueIdentity) => new Administrator();
}

public class ReaderRights : IRightsFactory<Reader>
{
    /// <summary>
    /// A bare "Reader" grant arrives with a null identity and so yields a Read with no document.
    /// </summary>
    public Task<Right[]> GetRights(string? resourceValueIdentity = default) =>
        Task.FromResult(new Right[] { new Read { ResourceValue = resourceValueIdentity } });
}

public class EditorRights : IRightsFactory<Editor>
{
    public Task<Right[]> GetRights(string? resourceValueIdentity = default) =>
        Task.FromResult(new Right[] { new Read { ResourceValue = resourceValueIdentity }, new Edit { ResourceValue = resourceValueIdentity } });
}

public class AdministratorRights : IRightsFactory<Administrator>
{
    public Task<Right[]> GetRights(string? resourceValueIdentity = default) =>
        Task.FromResult(new Right[] { new Administrate() });
}

/// <summary>
/// Makes the user's roles from its role claims, each "Role" or "Role=document"; a null user is the
/// one given on the command line.
/// </summary>
public class DocumentAuthorizationService : AbstractHumbabaAuthorizationService
{
    private static readonly NabuAuthorizationRegistry Registry = new();
    /// <summary>
    /// Started once when the type is first used and shared by every instance; MakeRoles awaits it
    /// so no lookup runs against a half-filled registry.
    /// </summary>
    private static readonly Task Registering = Registry.RegisterAllNabuAuthorizeFromAssemblies(typeof(Document).Assembly);

    private readonly RoleFactory _roleFactory;
    /// <summary>
    /// Holds the task, not its result, so the command-line user's roles are built on the first
    /// null-user call and reused on this instance.
    /// </summary>
    private Task<Role[]>? _currentUserRoles;

    public DocumentAuthorizationService(RoleFactory roleFactory)
    {
        _roleFactory = roleFactory;
    }

    protected override Task<Role[]> GetUserRoles(ClaimsPrincipal? user = default) =>
        user == null ? _currentUserRoles ??= MakeRoles(CurrentUser()) : MakeRoles(user);

    public override Task<IEnumerable<string>> GetAllResources() => Task.FromResult<IEnumerable<string>>(Document.All);

    /// <summary>
    /// Skip(1) drops the program path; each later argument becomes one role claim.
    /// </summary>
    private static ClaimsPrincipal CurrentUser() => new(new ClaimsIdentity(
        Environment.GetCommandLineArgs().Skip(1).Select(grant => new Claim(ClaimTypes.Role, grant))));

    private async Task<Role[]> MakeRoles(ClaimsPrincipal user)
    {
        await Registering;
        List<Role> roles = new();
        foreach (Claim claim in user.FindAll(ClaimTypes.Role))
        {
            // Limit 2 splits at the first '=' only: "Editor=doc-1" gives ["Editor", "doc-1"],
            // "Administrator" gives ["Administrator"].
            string[] grant = claim.Value.Split('=', 2);
            // "Editor" looks up "Humbaba.Authorization.Example.Editor"; an unknown name, or a
            // right such as "Read", is not a Role and is skipped.
            if (Registry[$"{typeof(Document).Namespace}.{grant[0]}"] is not Role role)
            {
                Console.WriteLine($"Unknown role {grant[0]}, skipped");
                continue;
            }
            // With no '=' in the grant, ElementAtOrDefault yields null, so the role has no
            // document; roles are built one at a time in claim order.
            roles.Add(await _roleFactory.MakeRole(role.GetType(), grant.ElementAtOrDefault(1)!));
        }
        return roles.ToArray();
    }
}
