/*
 * Contracts for the storage web area. A context carries a branch ID and version, and an
 * initializer fills it from a branch ID. Further contracts supply storage key numbers and look up
 * grids by ID.
 */
using Sellerix.Storage.Items.Grids;

namespace Sellerix.Storage.Web.Area.Areas.Storage.Interfaces;

public interface IStorageHelper
{
    IEnumerable<long> GetStorageKeyLongs();
}

public interface IStorageContext
{
    int BranchId { get; }
    int Version { get; }
}

public interface IStorageContextInitializer
{
    Task<IStorageContext> InitAsync(int branchId, CancellationToken cancellationToken);
}

public interface IStorageContextDefaultInitializer;

public interface IStorageContextUserInitializer;

public interface IStorageInstanceWithContextHelper
{
    GridStorageItem? TryGetGridStorageItem(byte gridKey);
}
