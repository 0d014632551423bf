/*
 * Builds a container from services discovered in the example assembly. It then prints the
 * command-line user's read and edit decisions per document, the readable documents, the
 * Administrate decision and one combined check.
 */
using Anum.Ioc;
using Humbaba.Authorization;
using Humbaba.Authorization.Example;
using Humbaba.Authorization.Services;
using Microsoft.Extensions.DependencyInjection;

// Grants come from the command line, each "Role" or "Role=document": Editor=doc-1 Reader=doc-2
ServiceCollection services = new();
ServiceDiscoverer discoverer = new(services);
// Lets discovery find the example's service and rights factories as implementations.
discoverer.Context.ImplementationsAssemblies.Add(typeof(Document).Assembly);
discoverer.DiscoverHumbabaServices();
await using ServiceProvider provider = services.BuildServiceProvider();
IHumbabaAuthorizationService authorization = provider.GetRequiredService<IHumbabaAuthorizationService>();

static string Granted(HumbabaAuthorizationResult result) => result.Succeeded ? "granted" : "denied";

foreach (string document in Document.All)
    Console.WriteLine($"{document}: read {Granted(await authorization.AuthorizeAsync<Read>(document))}, " +
                      $"edit {Granted(await authorization.AuthorizeAsync<Edit>(document))}");
Console.WriteLine($"Readable: {string.Join(", ", await authorization.GetAuthorizedResources<Read>())}");
Console.WriteLine($"Administrate: {Granted(await authorization.AuthorizeAsync<Administrate>())}");

// All three requirements are checked together; with grants "Editor=doc-1 Reader=doc-2", reading
// doc-1 passes through Editor, while editing doc-2 and administrating fail and are listed.
HumbabaAuthorizationResult all = await authorization.AuthorizeAsync(new IHumbabaAuthorize[]
    { new Read().Instantiate("doc-1"), new Edit().Instantiate("doc-2"), new Administrate() });
Console.WriteLine("Read doc-1, edit doc-2 and administrate: " + (all.Succeeded
    ? "Success"
    : $"failed {string.Join(", ", all.FailedRequirements.Select(r => r.DisplayName))}"));
