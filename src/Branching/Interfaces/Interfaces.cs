/*
 * Branch contracts: member-less resolver and repository interfaces, plus key building and version
 * caching by branch ID.
 */
namespace Sellerix.Storage.Branching.Interfaces;

public interface IDefaultBranchResolver;

public interface IUserBranchResolver;

public interface IStorageBranchRepositoryService;

public interface IStorageBranchCacheKeyService
{
    string GetBranchVersionKey(int branchId);
}

public interface IStorageBranchCacheService
{
    Task SetBranchVersionAsync(int branchId, int version);
    /// <summary>
    /// Returns 0 for a branch with no cached version.
    /// </summary>
    Task<int> GetBranchVersionAsync(int branchId);
}
