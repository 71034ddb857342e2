/*
 * Declares StorageSharedState, an empty class with no members.
 */
namespace Sellerix.Storage.SharedState;

public class StorageSharedState;
