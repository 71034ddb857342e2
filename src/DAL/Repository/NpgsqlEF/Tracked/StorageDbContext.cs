/*
 * Entity Framework Core persistence for storage pairs. The context exposes only StoragePairs.
 * Version records and branch references enter the model through its navigations and are tracked
 * along with a pair when that pair is added. The two Create repositories only build objects in
 * memory. The pair repository reads the latest value per key for a branch and queues new pairs for
 * the next save.
 */
using Microsoft.EntityFrameworkCore;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.DAL.Models;

namespace Sellerix.Storage.DAL.Repository.NpgsqlEF.Tracked;

public class StorageDbContext : DbContext, ITrackedUnitOfWork<StorageChangeProperties>
{
    /// <summary>
    /// EnsureCreated creates the database and schema if the database does not exist. It runs on
    /// every construction of the context, which means once per scope.
    /// </summary>
    public StorageDbContext(DbContextOptions<StorageDbContext> options) : base(options) => Database.EnsureCreated();

    public DbSet<StoragePair> StoragePairs => Set<StoragePair>();
}

public class StorageVersionManagerRepository : IStorageVersionManagerRepository
{
    /// <summary>
    /// Builds an untracked object and leaves the context untouched.
    /// </summary>
    public StorageVersionManager Create(Guid userId, DateTime date, string comment, List<StoragePair>? storagePairs, List<VersionBranchReference>? versionBranchReferences) =>
        new() { UserId = userId, Date = date, Comment = comment, StoragePairs = storagePairs, VersionBranchReferences = versionBranchReferences };
}

public class VersionBranchReferenceRepository : IVersionBranchReferenceRepository
{
    public VersionBranchReference Create(int version, int branchId, StorageVersionManager storageVersionManager, VersionBranchReference? parent) =>
        new() { Version = version, BranchId = branchId, StorageVersionManager = storageVersionManager, Parent = parent };
}

public class StoragePairRepository(StorageDbContext storageDbContext) : IStoragePairRepository
{
    /// <summary>
    /// Keeps pairs of the grid whose version links to the branch, groups them by item key and keeps
    /// the highest Id. For example, Id 5 "Shield" and Id 9 "Buckler" for key 2 give 2 → "Buckler".
    /// If nothing matches, the dictionary is empty.
    /// </summary>
    public Dictionary<long, string> GetBranchValues(long gridKey, int branchId) => storageDbContext.StoragePairs
        .Where(x => x.GridKey == gridKey && x.StorageVersionManager.VersionBranchReferences!.Any(r => r.BranchId == branchId))
        .GroupBy(x => x.Key)
        .Select(x => x.OrderByDescending(p => p.Id).First())
        .ToDictionary(x => x.Key, x => x.Value);

    /// <summary>
    /// Only marks the pair for insertion. The row is written when the context's SaveChangesAsync
    /// runs.
    /// </summary>
    public void Add(StoragePair storagePair) => storageDbContext.StoragePairs.Add(storagePair);
}
