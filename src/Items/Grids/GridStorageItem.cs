/*
 * Base for a grid definition: a byte grid ID and a rule that turns a JSON key into a long item
 * key.
 */
using Newtonsoft.Json.Linq;

namespace Sellerix.Storage.Items.Grids;

public abstract class GridStorageItem
{
    public abstract byte GridKey { get; }
    public abstract long GetKeyLong(JObject key);
}
