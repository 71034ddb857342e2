/*
 * Checks that importing into a branch stores only changed items. Three imports run: Shield, then
 * Buckler twice. The first reports keys 1 and 2, the second only key 2, and the identical third
 * none, with a higher version on the second report. Key 1's stored value must include the Title
 * merged in from the localization file.
 */
using Microsoft.Extensions.DependencyInjection;
using Sellerix.Storage.Api;
using Sellerix.Storage.DAL.Repository;
using Sellerix.Storage.Web.Area.Areas.Storage.Services;
using Xunit;

public class StorageImportApiTests
{
    [Fact]
    public async Task ImportSavesOnlyChangedItemsAsNewBranchVersions()
    {
        using var provider = Example.CreateProvider();
        // A random branch ID keeps this run apart from other branches' rows in the same database.
        var branchId = Random.Shared.Next();
        var changes = new List<(int Version, long[] Keys)>();
        // Keys are sorted because HashSet order is unspecified.
        provider.GetRequiredService<StorageChangeTracker>().GridChanged += (context, _, changedKeys) => changes.Add((context.Version, changedKeys.Order().ToArray()));
        async Task Import(string shieldName)
        {
            using var scope = provider.CreateScope();
            // Each import uses a new scope, so it gets its own database context.
            await scope.ServiceProvider.GetRequiredService<IStorageImportApi>().Import(branchId,
            [
                ("ItemGrid.json", $$$"""[{"Key":{"Id":1},"Value":{"Name":"Sword"}},{"Key":{"Id":2},"Value":{"Name":"{{{shieldName}}}"}}]"""),
                ("ItemGrid.Localization.json", """[{"Key":{"Id":1},"Value":{"Title":"Schwert"}}]"""),
                ("ItemGrid.Extra.json", null)
            ], CancellationToken.None);
        }

        await Import("Shield");
        await Import("Buckler");
        await Import("Buckler");

        // Only two entries are expected, so the unchanged third import must record no change.
        Assert.Equal([[1, 2], [2]], changes.Select(x => x.Keys));
        Assert.True(changes[1].Version > changes[0].Version);
        using var scope = provider.CreateScope();
        // Grid key 1 is ItemGrid's ID, and item 1 combines the main and localization files.
        Assert.Equal("""{"Name":"Sword","Title":"Schwert"}""", scope.ServiceProvider.GetRequiredService<IStoragePairRepository>().GetBranchValues(1, branchId)[1]);
    }
}
