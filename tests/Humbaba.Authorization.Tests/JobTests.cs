/*
 * Tests the authorization library through the caller types. It covers how rights and roles match
 * requirements, and how the service reports unmet requirements, binds resource values and filters
 * resources. It also covers how RoleFactory and the registry work and what service discovery
 * registers. Discovered builds a new provider from this assembly for each test that needs the
 * container.
 */
using Anum.Ioc;
using Humbaba.Authorization.Services;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Humbaba.Authorization.Tests;

public class JobTests
{
    private static ServiceProvider Discovered()
    {
        ServiceCollection services = new();
        ServiceDiscoverer discoverer = new(services);
        discoverer.Context.ImplementationsAssemblies.Add(typeof(JobTests).Assembly);
        discoverer.DiscoverHumbabaServices();
        return services.BuildServiceProvider();
    }

    [Fact]
    public void RightsAndRolesDecideRequirements()
    {
        ReadDoc onFive = new() { ResourceValue = "5" };
        // A right meets a requirement only of its own type with an equal resource value; "6", no
        // value, or Admin all fail.
        Assert.True(onFive.Authorize(new ReadDoc().Instantiate("5")));
        Assert.False(onFive.Authorize(new ReadDoc().Instantiate("6")));
        Assert.False(onFive.Authorize(new ReadDoc()));
        Assert.False(onFive.Authorize(new Admin()));

        // A role meets a requirement when any of its rights does.
        Boss boss = new(new Admin(), onFive);
        Assert.True(boss.Authorize(new Admin()));
        Assert.True(boss.Authorize(new ReadDoc { ResourceValue = "5" }));
        Assert.False(new Boss().Authorize(new Admin()));
    }

    [Fact]
    public async Task AuthorizeAsyncListsEachUnmetRequirementOnce()
    {
        Service service = new() { Roles = new Role[] { new Boss(new Admin()) } };
        Assert.True((await service.AuthorizeAsync(new IHumbabaAuthorize[] { new Admin() })).Succeeded);

        ReadDoc unmet = new() { ResourceValue = "5" };
        // The unmet ReadDoc is passed twice but listed once, and the met Admin not at all.
        HumbabaAuthorizationResult result = await service.AuthorizeAsync(new IHumbabaAuthorize[] { new Admin(), unmet, unmet });
        Assert.False(result.Succeeded);
        Assert.Equal(new IHumbabaAuthorize[] { unmet }, result.FailedRequirements);
    }

    [Fact]
    public async Task AuthorizeAsyncOfTBindsTheResourceValue()
    {
        // AuthorizeAsync<T> instantiates T with the given value; with none, only a right that also
        // has no value meets it.
        Service service = new() { Roles = new Role[] { new Boss(new ReadDoc { ResourceValue = "5" }) } };
        Assert.True((await service.AuthorizeAsync<ReadDoc>("5")).Succeeded);
        Assert.False((await service.AuthorizeAsync<ReadDoc>("6")).Succeeded);
        Assert.False((await service.AuthorizeAsync<ReadDoc>()).Succeeded);
        service.Roles = new Role[] { new Boss(new ReadDoc()) };
        Assert.True((await service.AuthorizeAsync<ReadDoc>()).Succeeded);
    }

    [Fact]
    public async Task GetAuthorizedResourcesKeepsGrantedOnesInOrder()
    {
        Role[] roles = { new Boss(new ReadDoc { ResourceValue = "7" }, new ReadDoc { ResourceValue = "3" }) };
        // Rights on "7" and "3" give "3", "7": the result follows the listing order, and "5" is
        // dropped; the base Service, without the GetAllResources override, throws
        // NotImplementedException.
        Assert.Equal(new[] { "3", "7" }, await new ListingService { Roles = roles }.GetAuthorizedResources<ReadDoc>());
        await Assert.ThrowsAsync<NotImplementedException>(() => new Service { Roles = roles }.GetAuthorizedResources<ReadDoc>());
    }

    [Fact]
    public async Task RoleFactoryFillsRolesFromTheRegisteredRightsFactory()
    {
        RoleFactory factory = Discovered().GetRequiredService<RoleFactory>();
        // MakeRole stores "5" as the identity and fills Rights from ReaderRights with a ReadDoc on
        // "5".
        Reader reader = await factory.MakeRole<Reader>("5");
        Assert.Equal("5", reader.ResourceValueIdentity);
        Assert.True(reader.Authorize(new ReadDoc { ResourceValue = "5" }));
        Assert.False(reader.Authorize(new ReadDoc { ResourceValue = "6" }));

        Role byType = await factory.MakeRole(typeof(Reader), "6");
        Assert.True(byType.Authorize(new ReadDoc { ResourceValue = "6" }));
        // Boss has no rights factory here, so it comes back with no rights rather than an error.
        Assert.Empty((await factory.MakeRole<Boss>()).Rights);
    }

    [Fact]
    public async Task RegistryRegistersLooksUpAndScans()
    {
        NabuAuthorizationRegistry registry = new();
        Admin admin = new();
        registry.Register(admin);
        // Instances are keyed by full type name; an unknown key gives null, and the many-key
        // indexer returns one slot per key, in order.
        Assert.Same(admin, registry[typeof(Admin).FullName!]);
        Assert.Null(registry["unknown"]);
        Assert.Equal(new IHumbabaAuthorize?[] { admin }, registry["unknown", typeof(Admin).FullName!]);
        Assert.Same(admin, ((INabuAuthorizationRegistry)registry).GetInstance<Admin>());

        // The library's own abstract and open generic bases are skipped, not an abort.
        await registry.RegisterAllNabuAuthorizeFromAssemblies(typeof(Right).Assembly, typeof(JobTests).Assembly);
        Assert.IsType<Reader>(registry[typeof(Reader).FullName!]);
    }

    [Fact]
    public void DiscoverHumbabaServicesRegistersTransientServices()
    {
        ServiceProvider provider = Discovered();
        // Discovery registers these as transient, so each resolve returns a new instance; the
        // service may resolve to Service or its subclass ListingService.
        Assert.NotSame(provider.GetRequiredService<RoleFactory>(), provider.GetRequiredService<RoleFactory>());
        Assert.IsAssignableFrom<Service>(provider.GetRequiredService<IHumbabaAuthorizationService>());
        Assert.NotSame(provider.GetRequiredService<IHumbabaAuthorizationService>(), provider.GetRequiredService<IHumbabaAuthorizationService>());
        // The open IRightsFactory<> is registered in its closed form IRightsFactory<Reader> for
        // ReaderRights.
        Assert.IsType<ReaderRights>(provider.GetRequiredService<IRightsFactory<Reader>>());
    }
}
