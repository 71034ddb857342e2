/*
 * Relays grid change notifications, with context, grid ID and changed keys, to subscribers.
 */
using Sellerix.Storage.Web.Area.Areas.Storage.Interfaces;

namespace Sellerix.Storage.Web.Area.Areas.Storage.Services;

public class StorageChangeTracker
{
    public event Action<IStorageContext, byte, HashSet<long>>? GridChanged;

    /// <summary>
    /// Does nothing without subscribers. Handlers run synchronously in subscription order, and any
    /// handler exception reaches the caller.
    /// </summary>
    public void OnGridChange(IStorageContext context, byte gridKey, HashSet<long> changedKeys) => GridChanged?.Invoke(context, gridKey, changedKeys);
}
