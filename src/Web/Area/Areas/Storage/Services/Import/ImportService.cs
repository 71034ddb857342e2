/*
 * Turns imported grid rows into item-key/JSON pairs. It merges extra domain data into matching
 * rows, then converts each key to a long and each value to compact JSON text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sellerix.Storage.Items.Grids;

namespace Sellerix.Storage.Web.Area.Areas.Storage.Services.Import;

public class ImportService
{
    public Dictionary<long, string> GridStorageFromJsonData(GridStorageItem gridStorage, Dictionary<JObject, JObject> data, Dictionary<string, JObject> lastDomainData)
    {
        foreach (var (key, value) in data)
        {
            // The lookup uses key.ToString(), which is Newtonsoft's indented text, so
            // lastDomainData keys must be that exact text to match.
            if (lastDomainData.TryGetValue(key.ToString(), out var domainData))
            {
                // Mutates the row in place. For example, {"Name":"Sword"} merged with
                // {"Title":"Schwert"} becomes {"Name":"Sword","Title":"Schwert"}.
                value.Merge(domainData);
            }
        }

        // Throws ArgumentException if two key objects yield the same long, for example two
        // separate {"Id":1} objects.
        return data.ToDictionary(x => gridStorage.GetKeyLong(x.Key), x => x.Value.ToString(Formatting.None));
    }
}

public class ImportExport;
