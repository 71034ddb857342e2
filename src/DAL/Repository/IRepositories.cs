/*
 * Repository contracts. Two of them build version records and branch references, and the third
 * reads a branch's latest values per item and adds new pairs.
 */
using Sellerix.Storage.DAL.Models;

namespace Sellerix.Storage.DAL.Repository;

public interface IStorageVersionManagerRepository
{
    StorageVersionManager Create(Guid userId, DateTime date, string comment, List<StoragePair>? storagePairs, List<VersionBranchReference>? versionBranchReferences);
}

public interface IVersionBranchReferenceRepository
{
    VersionBranchReference Create(int version, int branchId, StorageVersionManager storageVersionManager, VersionBranchReference? parent);
}

public interface IStoragePairRepository
{
    /// <summary>
    /// Returns, for each item key of the grid on that branch, the value of its most recent pair.
    /// </summary>
    Dictionary<long, string> GetBranchValues(long gridKey, int branchId);
    void Add(StoragePair storagePair);
}
