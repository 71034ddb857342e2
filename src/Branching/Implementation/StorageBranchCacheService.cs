/*
 * Stores and reads a branch's current version number in Redis under a key derived from the branch
 * ID. The connection opens lazily on the first call.
 */
using Sellerix.Storage.Branching.Interfaces;
using StackExchange.Redis;

namespace Sellerix.Storage.Branching.Implementation;

public class StorageBranchCacheKeyService : IStorageBranchCacheKeyService
{
    /// <summary>
    /// For example, branch 7 gives "storage:branch:7:version".
    /// </summary>
    public string GetBranchVersionKey(int branchId) => $"storage:branch:{branchId}:version";
}

public class StorageBranchCacheService(Lazy<IConnectionMultiplexer> redis, IStorageBranchCacheKeyService storageBranchCacheKeyService) : IStorageBranchCacheService
{
    public Task SetBranchVersionAsync(int branchId, int version) => redis.Value.GetDatabase().StringSetAsync(storageBranchCacheKeyService.GetBranchVersionKey(branchId), version);

    /// <summary>
    /// When the key is absent, the null Redis value converts to a null int?, so the method returns
    /// 0.
    /// </summary>
    public async Task<int> GetBranchVersionAsync(int branchId) => (int?)await redis.Value.GetDatabase().StringGetAsync(storageBranchCacheKeyService.GetBranchVersionKey(branchId)) ?? 0;
}

public class StorageBranchRepositoryService : IStorageBranchRepositoryService;
