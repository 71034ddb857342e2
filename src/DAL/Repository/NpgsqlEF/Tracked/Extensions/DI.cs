/*
 * Wires the storage data layer into DI. The PostgreSQL context uses the "Storage" connection
 * string, and the three repositories are scoped. The unit of work resolves to that same scoped
 * context.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.DAL.Models;

namespace Sellerix.Storage.DAL.Repository.NpgsqlEF.Tracked.Extensions;

public static class DI
{
    public static IServiceCollection AddStorageDal(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddDbContext<StorageDbContext>(options => options.UseNpgsql(configuration.GetConnectionString("Storage")));
        services.AddScoped<IStorageVersionManagerRepository, StorageVersionManagerRepository>();
        services.AddScoped<IVersionBranchReferenceRepository, VersionBranchReferenceRepository>();
        services.AddScoped<IStoragePairRepository, StoragePairRepository>();
        // Because the unit of work resolves to the scoped context, saving through it commits
        // whatever the repositories added in the same scope.
        services.AddScoped<ITrackedUnitOfWork<StorageChangeProperties>>(provider => provider.GetRequiredService<StorageDbContext>());
        return services;
    }
}
