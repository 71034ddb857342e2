/*
 * Runs a command-line import. It builds a service provider with one item grid and prints each grid
 * change that StorageChangeTracker reports. It then reads every file in the directory named by the
 * second argument and hands each name and its content to IStorageImportApi for the branch given by
 * the first argument.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Sellerix.Storage.Api;
using Sellerix.Storage.Branching.Interfaces;
using Sellerix.Storage.Items.Grids;
using Sellerix.Storage.Web.Area.Areas.Storage.Interfaces;
using Sellerix.Storage.Web.Area.Areas.Storage.Services;

public class ItemGrid : GridStorageItem
{
    /// <summary>
    /// Grid ID 1. The grid lookup helper matches on this value, and the test reads stored pairs
    /// back under grid key 1.
    /// </summary>
    public override byte GridKey => 1;
    public override long GetKeyLong(JObject key) => key.Value<long>("Id");
}

public class StorageHelper : IStorageHelper
{
    public IEnumerable<long> GetStorageKeyLongs() => [1];
}

public class BranchResolver : IDefaultBranchResolver, IUserBranchResolver;

public static class Example
{
    public static ServiceProvider CreateProvider()
    {
        var configuration = new ConfigurationManager();
        configuration["ConnectionStrings:Storage"] = "Host=localhost;Database=storage;Username=postgres;Password=postgres";
        configuration["ConnectionStrings:Redis"] = "localhost";
        var services = new ServiceCollection();
        services.AddSingleton<GridStorageItem, ItemGrid>();
        services.AddStorageApi<BranchResolver, BranchResolver, StorageHelper>(configuration);
        // ValidateOnBuild makes BuildServiceProvider throw straight away if a registered service
        // cannot be built from the registrations.
        return services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true });
    }

    public static async Task Main(string[] args)
    {
        using var provider = CreateProvider();
        provider.GetRequiredService<StorageChangeTracker>().GridChanged += (context, gridKey, changedKeys) =>
            Console.WriteLine($"branch {context.BranchId} version {context.Version} grid {gridKey}: {string.Join(", ", changedKeys)}");
        // The cast to string? gives the tuple nullable content, which matches the test passing
        // null content to Import.
        var files = Directory.GetFiles(args[1]).Select(x => (Path.GetFileName(x), (string?)File.ReadAllText(x))).ToList();
        using var scope = provider.CreateScope();
        // int.Parse throws if the first argument is not an integer.
        await scope.ServiceProvider.GetRequiredService<IStorageImportApi>().Import(int.Parse(args[0]), files, CancellationToken.None);
    }
}
