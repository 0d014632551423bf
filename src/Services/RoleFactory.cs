/*
 * Builds roles together with their rights. The generic MakeRole creates the role, resolves an
 * IRightsFactory for that role type in a new async scope, and passes the rights and the resource
 * value to UpdateRights. The Type overload reaches the generic version through reflection.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Humbaba.Authorization.Attributes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.VisualBasic.CompilerServices;

namespace Humbaba.Authorization.Services;

[HumbabaService(ServiceLifetime.Transient)]
public sealed class RoleFactory
{
    private readonly IServiceProvider _serviceProvider;

    public RoleFactory(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }
    public async Task<T> MakeRole<T>(string? resourceValueIdentity = default) where T : Role, new()
    {
        T role = new();
        AsyncServiceScope scope = _serviceProvider.CreateAsyncScope();
        try
        {
            IRightsFactory<T>? rightsFactory = scope.ServiceProvider.GetService<IRightsFactory<T>>();
            // With no registered factory the rights stay null, and Role.UpdateRights then keeps
            // the role's empty default.
            Right[]? rights = rightsFactory == null ? null : await rightsFactory.GetRights(resourceValueIdentity);
            role.UpdateRights(rights!, resourceValueIdentity);
            return role;
        }
        finally
        {
            // The scope is disposed only after GetRights has completed.
            await scope.DisposeAsync();
        }
    }

    public async Task<Role> MakeRole(Type roleType, string resource)
    {
        // The lookup by a single string parameter finds the generic overload, which is then closed
        // over roleType; roleType must derive from Role and have a parameterless constructor.
        MethodInfo makeRoleMethod = typeof(RoleFactory).GetMethod(nameof(MakeRole), new[] { typeof(string) })?.MakeGenericMethod(roleType) ?? throw new IncompleteInitialization();
        Task task = (Task)(makeRoleMethod.Invoke(this, new object[] { resource }) ?? throw new IncompleteInitialization());
        // Result is read by reflection because the closed Task type is known only at runtime.
        PropertyInfo resultPropertyInfo = task.GetType().GetProperty("Result") ?? throw new InvalidOperationException();
        await task;

        return resultPropertyInfo.GetValue(task) as Role ?? throw new InvalidOperationException();
    }
}
