/*
 * Registers the storage API's services in a dependency injection container through one extension
 * method, with the caller choosing the default-branch resolver, user-branch resolver and storage
 * helper types. Caches, metadata, import and change-tracking services are singletons, while the
 * storage context, its initializer, branch cache and repository services and the import API are
 * scoped. The two resolver types are handed on to the branching module's own registration at the
 * end.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Sellerix.Redis.Configuration;
using Sellerix.Storage.Branching.Implementation;
using Sellerix.Storage.Branching.Interfaces;
using Sellerix.Storage.DAL.Repository.NpgsqlEF.Tracked.Extensions;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Extensions;
using Sellerix.Storage.Interfaces;
using Sellerix.Storage.Items;
using Sellerix.Storage.Web.Area.Areas.Storage;
using Sellerix.Storage.Web.Area.Areas.Storage.Helpers;
using Sellerix.Storage.Web.Area.Areas.Storage.Interfaces;
using Sellerix.Storage.Web.Area.Areas.Storage.Services;
using Sellerix.Storage.Web.Area.Areas.Storage.Services.Import;

namespace Sellerix.Storage.Api;

public static class DI
{
    
    /// <summary>
    /// Returns the same collection so registrations can be chained; the configuration feeds the
    /// Redis, DAL and CustomStorageConfigs setup.
    /// </summary>
    public static IServiceCollection AddStorageApi<TDefaultBranchResolver, TUserBranchResolver, TStorageHelper>(this IServiceCollection services, IConfiguration configuration)
        where TDefaultBranchResolver : class, IDefaultBranchResolver
        where TUserBranchResolver : class, IUserBranchResolver
        where TStorageHelper : class, IStorageHelper
    {
        
        services.AddRedisLazy(configuration);

        services.AddSingleton<IStorageInstanceCache, StorageInstanceCache>();
        services.AddSingleton<IStoragePersistence, StoragePersistence>();
        services.AddSingleton<IStorageItemInstance, StorageInstance>();
        services.AddSingleton<IGsiMappingService, GsiMappingService>();

        services.AddSingleton<IStorageServer, StorageServer>();
        services.AddScoped<IStorageLogic, StorageLogic>();
        services.AddScoped<IGsiInstance, GsiInstance>();
        
        services.AddStorageDal(configuration);
        services.AddStorageGameUserDal(configuration);
        services.AddSingleton<IStorageBranchCacheKeyService, StorageBranchCacheKeyService>();
        services.AddScoped<IStorageBranchCacheService, StorageBranchCacheService>();
        services.AddScoped<IStorageBranchRepositoryService, StorageBranchRepositoryService>();
        services.AddScoped<StorageContext>();
        // StorageContext is registered once as its own type and the interface is forwarded to it
        // by factory, so within one scope IStorageContext and StorageContext resolve to the same
        // instance.
        services.AddScoped<IStorageContext>(provider => provider.GetRequiredService<StorageContext>());
        services.AddScoped<StorageContextInitializer>();
        // All three initializer interfaces forward to the one scoped StorageContextInitializer, so
        // code holding any of them in a scope shares that object; mapping each interface to the
        // class directly would create separate instances.
        services.AddScoped<IStorageContextInitializer>(provider => provider.GetRequiredService<StorageContextInitializer>());
        services.AddScoped<IStorageContextDefaultInitializer>(provider => provider.GetRequiredService<StorageContextInitializer>());
        services.AddScoped<IStorageContextUserInitializer>(provider => provider.GetRequiredService<StorageContextInitializer>());
        services.AddScoped<IStorageImportApi, StorageImportApi>();

        // Binds the CustomStorageConfigs section so it can be injected through the options
        // pattern.
        services.Configure<CustomStorageConfigs>(configuration.GetSection("CustomStorageConfigs"));
        services.AddSingleton<IStorageItemMetadata, StorageItemMetadata>();
        // Registered by concrete type only, so consumers must ask for the class itself, as
        // StorageImportApi does for ImportService, StoragePairDbService and StorageChangeTracker.
        services.AddSingleton<ImportService>();
        services.AddSingleton<ImportExport>();
        services.AddSingleton<StorageChangeTracker>();
        services.AddSingleton<IStorageInstanceHelper, StorageInstanceHelper>();
        services.AddSingleton<StoragePairDbService>();
        services.AddScoped<IStorageInstanceWithContextHelper, StorageInstanceWithContextHelper>();
        services.AddScoped<SharedState.StorageSharedState>();
        
        services.AddSingleton<IStorageHelper, TStorageHelper>();
        
        // The branching module's DI class receives both generic resolver types and registers them
        // itself.
        Branching.Implementation.DI.RegisterStorageResolvers<TDefaultBranchResolver, TUserBranchResolver>(services);

        return services;
    }
}
