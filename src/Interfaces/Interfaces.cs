/*
 * Marker interfaces with no members, implemented by the empty storage classes.
 */
namespace Sellerix.Storage.Interfaces;

public interface IStorageInstanceCache;

public interface IStoragePersistence;

public interface IStorageItemInstance;

public interface IStorageItemMetadata;

public interface IGsiMappingService;

public interface IGsiInstance;

public interface IStorageServer;

public interface IStorageLogic;

public interface IStorageInstanceHelper;
