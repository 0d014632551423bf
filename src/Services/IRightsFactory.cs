/*
 * Source of rights for one role type, optionally for a single resource value; RoleFactory resolves
 * it to fill a new role.
 */
using System.Threading.Tasks;
using Humbaba.Authorization.Attributes;
using Microsoft.Extensions.DependencyInjection;

namespace Humbaba.Authorization.Services;

[HumbabaService(ServiceLifetime.Transient)]
public interface IRightsFactory<T> where T : class, IHumbabaAuthorize, new()
{
    Task<Right[]> GetRights(string? resourceValueIdentity = default);
}
