/*
 * Writes only the changed values of one grid as new pairs. It compares incoming values with the
 * branch's latest stored ones, queues a pair tied to the given version record for each difference,
 * and reports the changed key set.
 */
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Repository;
using Sellerix.Storage.Items.Grids;

namespace Sellerix.Storage.Web.Area.Areas.Storage.Services;

public class StoragePairDbService
{
    public bool TryUpdateChangedStoragePairs(IVersionBranchReferenceRepository versionBranchReferenceRepository, IStoragePairRepository storagePairRepository, long gridKey, int branchId, GridStorageItem gridStorage, Dictionary<long, string> pairs, StorageVersionManager storageVersionManager, out bool firstTime, out string error, out HashSet<long> changedKeys)
    {
        var branchValues = storagePairRepository.GetBranchValues(gridKey, branchId);
        // A key counts as changed if its stored value differs or is absent. Stored {1:"A",2:"B"}
        // and incoming {1:"A",2:"C",3:"D"} give {2,3}. Stored keys missing from the input are left
        // as they are.
        changedKeys = pairs.Where(x => branchValues.GetValueOrDefault(x.Key) != x.Value).Select(x => x.Key).ToHashSet();
        foreach (var key in changedKeys)
        {
            storagePairRepository.Add(new StoragePair { GridKey = gridKey, Key = key, Value = pairs[key], StorageVersionManager = storageVersionManager });
        }

        // firstTime is true exactly when at least one key changed.
        firstTime = changedKeys.Count != 0;
        error = "";
        return true;
    }
}
