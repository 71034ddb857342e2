/*
 * Imports JSON exports of storage grids into one branch. After the branch's storage context is
 * initialized, each grid key from the storage helper is looked up, the files whose names contain
 * the grid's type name are deserialized into key/value JObject pairs, and files naming
 * Localization are kept apart from the main data. ImportService turns both sets into grid data,
 * and StoragePairDbService writes the changed pairs under a new version manager linked to the
 * branch. When that update reports firstTime, the unit of work is saved, the branch version is
 * cached, the context is rebuilt and the change tracker is notified.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sellerix.Common;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.Branching.Interfaces;
using Sellerix.Storage.DAL.Models;
using Sellerix.Storage.DAL.Repository;
using Sellerix.Storage.DAL.Repository.NpgsqlEF.Tracked;
using Sellerix.Storage.Interfaces;
using Sellerix.Storage.Items.Grids;
using Sellerix.Storage.Web.Area.Areas.Storage.Interfaces;
using Sellerix.Storage.Web.Area.Areas.Storage.Services;
using Sellerix.Storage.Web.Area.Areas.Storage.Services.Import;

namespace Sellerix.Storage.Api;

public interface IStorageImportApi
{
    /// <summary>
    /// Each entry pairs a file name, used only to match grids and detect Localization files, with
    /// its JSON content, which may be null.
    /// </summary>
    Task Import(int branchId, List<(string jsonFileName, string? jsonFileContent)> jsonStorageGridsStr, CancellationToken cancellationToken);
}

public class StorageImportApi : IStorageImportApi
{
    private readonly ImportService _importService;
    private readonly IStorageHelper _storageHelper;
    private readonly StoragePairDbService _storagePairDbService;
    private readonly StorageChangeTracker _storageChangeTracker;
    private readonly IStoragePairRepository _storagePairRepository;
    private readonly IStorageContextInitializer _storageContextInitializer;
    private readonly IStorageBranchCacheService _storageBranchCacheService;
    private readonly ITrackedUnitOfWork<StorageChangeProperties> _trackedUnitOfWork;
    private readonly IStorageVersionManagerRepository _storageVersionManagerRepository;
    private readonly IStorageInstanceWithContextHelper _storageInstanceWithContextHelper;
    private readonly IVersionBranchReferenceRepository _versionBranchReferenceRepository;

    public StorageImportApi(ImportService importService, IStorageHelper storageHelper, StoragePairDbService storagePairDbService, StorageChangeTracker storageChangeTracker, IStoragePairRepository storagePairRepository, IStorageContextInitializer storageContextInitializer, IStorageBranchCacheService storageBranchCacheService, ITrackedUnitOfWork<StorageChangeProperties> trackedUnitOfWork, IStorageVersionManagerRepository storageVersionManagerRepository, IStorageInstanceWithContextHelper storageInstanceWithContextHelper, IVersionBranchReferenceRepository versionBranchReferenceRepository)
    {
        _importService = importService;
        _storageHelper = storageHelper;
        _storagePairDbService = storagePairDbService;
        _storageChangeTracker = storageChangeTracker;
        _storagePairRepository = storagePairRepository;
        _storageContextInitializer = storageContextInitializer;
        _storageBranchCacheService = storageBranchCacheService;
        _trackedUnitOfWork = trackedUnitOfWork;
        _storageVersionManagerRepository = storageVersionManagerRepository;
        _storageInstanceWithContextHelper = storageInstanceWithContextHelper;
        _versionBranchReferenceRepository = versionBranchReferenceRepository;
    }

    public async Task Import(int branchId, List<(string jsonFileName, string? jsonFileContent)> jsonStorageGridsStr, CancellationToken cancellationToken)
    {
        // The context for branchId is initialized before any grid is looked up; the returned
        // context is not kept here.
        await _storageContextInitializer.InitAsync(branchId, cancellationToken);

        foreach (var gridKey in _storageHelper.GetStorageKeyLongs())
        {
            // The key is narrowed to a byte for the lookup, so only its low byte is used in an
            // unchecked context.
            var gridStorage = _storageInstanceWithContextHelper.TryGetGridStorageItem((byte) gridKey);
            if (gridStorage == null)
            {
                // A missing grid stops the whole import, including grids not yet reached, while
                // grids already processed keep their saved changes.
                throw new Exception($"Error: can't get grid id={gridKey}\r\n");
            }
                    
            var gridName = gridStorage.GetType().Name;        
            // Matching is a case-sensitive substring test on the runtime type name, so a grid type
            // named Item would also pick up a file named ItemPrice.json.
            var jsonStorageGridStr = jsonStorageGridsStr.Where(x=>x.jsonFileName.Contains(gridName)).ToList();

            var orderedData = new List<KeyValuePair<JObject, JObject>>();
            var lastDomainData = new List<KeyValuePair<JObject, JObject>>();
            foreach (var (jsonFileName,  jsonFileContent) in jsonStorageGridStr)
            {
                if (jsonFileName.Contains("Localization"))
                {
                    // Null content is read as an empty string and a null result as an empty list,
                    // so such a file adds nothing.
                    lastDomainData.AddRange(JsonConvert.DeserializeObject<List<KeyValuePair<JObject, JObject>>>(jsonFileContent ?? "") ?? []);
                } 
                else 
                { 
                    orderedData.AddRange(JsonConvert.DeserializeObject<List<KeyValuePair<JObject, JObject>>>(jsonFileContent ?? "") ?? []);
                }
            }
            // A grid whose matched files are all Localization files is skipped, and its
            // Localization data is never imported.
            if (orderedData.Count != 0) 
            {
                string error;
                HashSet<long> changedKeys;
                bool firstTime;
                var storageVersionManager = _storageVersionManagerRepository.Create(Guid.Empty, CustomDate.Now, "Grid " + gridName + " import from json.", null, null);
                var versionBranchReference = _versionBranchReferenceRepository.Create(0, branchId, storageVersionManager, null);

                try
                {
                    // Localization keys are turned into strings, so two entries whose keys print
                    // the same make ToDictionary throw, which the catch below reports as an import
                    // failure.
                    var fromParsedDict = _importService.GridStorageFromJsonData(gridStorage, orderedData.ToDictionary(x => x.Key, x => x.Value), lastDomainData.ToDictionary(x => x.Key.ToString(), x => x.Value));
                    storageVersionManager.VersionBranchReferences ??= [];
                    storageVersionManager.VersionBranchReferences.Add(versionBranchReference);
                    // The out values are always assigned once the call returns, which lets
                    // firstTime and changedKeys be read after the catch.
                    if (!_storagePairDbService.TryUpdateChangedStoragePairs(_versionBranchReferenceRepository, _storagePairRepository, gridKey, branchId, gridStorage, fromParsedDict, storageVersionManager, out firstTime, out error, out changedKeys)){
                        throw new Exception(error);
                    }
                }
                catch(Exception ex)
                {
                    // This also wraps the exception thrown just above, so the message carries the
                    // original error text inside the full exception details.
                    throw new Exception($"Error: can't import or save data for {gridName}\r\n{ex}\r\n");
                }

                // Only when firstTime is reported are changes saved and the cache, context and
                // change tracker updated.
                if (firstTime)
                {
                    await _trackedUnitOfWork.SaveChangesAsync(cancellationToken);
                    await _storageBranchCacheService.SetBranchVersionAsync(versionBranchReference.BranchId, versionBranchReference.Version);
                    // The context is rebuilt after the cache holds the new version, and that fresh
                    // context goes to the change tracker with the changed keys.
                    var context = await _storageContextInitializer.InitAsync(versionBranchReference.BranchId, cancellationToken);
                    _storageChangeTracker.OnGridChange(context, gridStorage.GridKey, changedKeys);
                }
            }
        }

    }
}
