/*
 * Empty implementations of the item instance and metadata marker interfaces.
 */
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Items;

public class StorageInstance : IStorageItemInstance;

public class StorageItemMetadata : IStorageItemMetadata;
