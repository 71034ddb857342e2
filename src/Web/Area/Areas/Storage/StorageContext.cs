/*
 * Holds the branch and version for the current operation. InitAsync writes the branch ID and
 * cached version into the injected context and returns that same instance, so its values are 0
 * until InitAsync has run.
 */
using Sellerix.Storage.Branching.Interfaces;
using Sellerix.Storage.Web.Area.Areas.Storage.Interfaces;

namespace Sellerix.Storage.Web.Area.Areas.Storage;

public class StorageContext : IStorageContext
{
    public int BranchId { get; set; }
    public int Version { get; set; }
}

public class StorageContextInitializer(StorageContext storageContext, IStorageBranchCacheService storageBranchCacheService) : IStorageContextInitializer, IStorageContextDefaultInitializer, IStorageContextUserInitializer
{
    public async Task<IStorageContext> InitAsync(int branchId, CancellationToken cancellationToken)
    {
        storageContext.BranchId = branchId;
        // This is 0 when Redis has no version cached for the branch.
        storageContext.Version = await storageBranchCacheService.GetBranchVersionAsync(branchId);
        return storageContext;
    }
}
