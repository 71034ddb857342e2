/*
 * Empty classes implementing the storage marker interfaces, plus CustomStorageConfigs, a class
 * with no members.
 */
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage;

public class StorageInstanceCache : IStorageInstanceCache;

public class StoragePersistence : IStoragePersistence;

public class GsiMappingService : IGsiMappingService;

public class GsiInstance : IGsiInstance;

public class StorageServer : IStorageServer;

public class StorageLogic : IStorageLogic;

public class CustomStorageConfigs;
