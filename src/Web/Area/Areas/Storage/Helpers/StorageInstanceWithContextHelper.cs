/*
 * Finds a grid definition by its byte grid ID among every GridStorageItem registered in DI.
 */
using Sellerix.Storage.Interfaces;
using Sellerix.Storage.Items.Grids;
using Sellerix.Storage.Web.Area.Areas.Storage.Interfaces;

namespace Sellerix.Storage.Web.Area.Areas.Storage.Helpers;

public class StorageInstanceWithContextHelper(IEnumerable<GridStorageItem> gridStorageItems) : IStorageInstanceWithContextHelper
{
    /// <summary>
    /// Scans the registrations on each call. It returns null when none matches, and the first match
    /// in registration order when several share an ID.
    /// </summary>
    public GridStorageItem? TryGetGridStorageItem(byte gridKey) => gridStorageItems.FirstOrDefault(x => x.GridKey == gridKey);
}

public class StorageInstanceHelper : IStorageInstanceHelper;
