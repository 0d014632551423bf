using System.Threading.Tasks;
using Humbaba.Authorization.Attributes;
using System.Security.Claims;

namespace Humbaba.Authorization.Services;

/// <summary>
/// Implementations decide how roles are found, including what a null user means.
/// </summary>
[HumbabaService]
public interface IHumbabaAuthorizationService
{
    /// <summary>
    ///     Check if we are authorized to use the specified rights
    /// </summary>
    /// <param name="requirements"></param>
    /// <param name="user">
    /// If the user is null, it means that you want to use the current user
    /// </param>
    /// <returns></returns>
    Task<HumbabaAuthorizationResult> AuthorizeAsync(IHumbabaAuthorize[] requirements, ClaimsPrincipal? user = default);

    /// <summary>
    /// Check if we are authorized to use the specified rights
    /// </summary>
    /// <param name="resourceValue">
    /// Some requirement need a resource to work (RightOn / RoleOn). The value of the resource's identifier.
    /// </param>
    /// <param name="user">
    /// If the user is null, it means that you want to use the current user
    /// </param>
    /// <typeparam name="T">
    /// The requirement
    /// </typeparam>
    /// <returns></returns>
    Task<HumbabaAuthorizationResult> AuthorizeAsync<T>(string? resourceValue = null, ClaimsPrincipal? user = default) where T : IHumbabaAuthorize, new();

    /// <summary>
    /// Return the list of resource we have access to.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="user"></param>
    /// <returns></returns>
    Task<IEnumerable<string>> GetAuthorizedResources<T>(ClaimsPrincipal? user = default) where T : IHumbabaAuthorize, new();

    /// <summary>
    /// List all possible resources of this application
    /// </summary>
    /// <returns></returns>
    Task<IEnumerable<string>> GetAllResources();
}
