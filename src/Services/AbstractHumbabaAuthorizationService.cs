/*
 * Implements the authorization service on top of a role lookup that subclasses supply. Each check
 * fetches the user's roles once, then tests each requirement or resource against those roles, and
 * it passes when any role authorizes it. Listing authorized resources relies on GetAllResources,
 * which throws unless overridden.
 */
using System.Security.Claims;
using System.Threading.Tasks;

namespace Humbaba.Authorization.Services;

public abstract class AbstractHumbabaAuthorizationService : IHumbabaAuthorizationService
{
    protected abstract Task<Role[]> GetUserRoles(ClaimsPrincipal? user = default);

    public virtual async Task<HumbabaAuthorizationResult> AuthorizeAsync(IHumbabaAuthorize[] requirements, ClaimsPrincipal? user = default)
    {
        Role[] roles = await GetUserRoles(user);
        // The set drops duplicate requirements under their own equality, so each appears once in
        // the failed list; an empty requirements array succeeds.
        HashSet<IHumbabaAuthorize> failedRequirements = new();
        foreach (IHumbabaAuthorize right in requirements)
            if (!roles.Any(r => r.Authorize(right)))
                failedRequirements.Add(right);

        return failedRequirements.Any()
            ? HumbabaAuthorizationResult.Failed(failedRequirements.ToArray())
            : HumbabaAuthorizationResult.Success();
    }

    public Task<HumbabaAuthorizationResult> AuthorizeAsync<T>(string? resourceValue = null, ClaimsPrincipal? user = default) where T : IHumbabaAuthorize, new()
    {
        IHumbabaAuthorize requirement = new T();
        // With no resource value the fresh default instance is checked as is; otherwise
        // Instantiate builds the resource-bound requirement.
        if (resourceValue != null)
            requirement = requirement.Instantiate(resourceValue);
        return AuthorizeAsync(new[] { requirement }, user);
    }

    public async Task<IEnumerable<string>> GetAuthorizedResources<T>(ClaimsPrincipal? user = default) where T : IHumbabaAuthorize, new()
    {
        Role[] roles = await GetUserRoles(user);
        IEnumerable<string> resources = await GetAllResources();
        List<string> authorized = new();
        // One default instance serves as a template for building a requirement for each resource.
        T sample = new();
        foreach (string resource in resources)
        {
            IHumbabaAuthorize right = sample.Instantiate(resource);
            if (roles.Any(r => r.Authorize(right)))
                authorized.Add(resource);
        }

        return authorized;
    }

    public virtual Task<IEnumerable<string>> GetAllResources()
    {
        throw new NotImplementedException(nameof(GetAllResources));
    }
}
