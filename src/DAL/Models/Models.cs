/*
 * Entity model for versioned storage. A version record holds the author, date and comment. Each
 * StoragePair stores a JSON value for one item key in one grid and links to exactly one version
 * record. VersionBranchReference links a version number to a branch and an optional parent
 * reference.
 */
using System.ComponentModel.DataAnnotations;

namespace Sellerix.Storage.DAL.Models;

public class StorageVersionManager
{
    public int Id { get; set; }
    public Guid UserId { get; set; }
    public DateTime Date { get; set; }
    public string Comment { get; set; } = "";
    public List<StoragePair>? StoragePairs { get; set; }
    public List<VersionBranchReference>? VersionBranchReferences { get; set; }
}

public class VersionBranchReference
{
    /// <summary>
    /// Version is the primary key, so a version number can appear in only one reference row across
    /// all branches.
    /// </summary>
    [Key]
    public int Version { get; set; }
    public int BranchId { get; set; }
    public StorageVersionManager StorageVersionManager { get; set; } = null!;
    public VersionBranchReference? Parent { get; set; }
}

public class StoragePair
{
    public int Id { get; set; }
    public long GridKey { get; set; }
    public long Key { get; set; }
    public string Value { get; set; } = "";
    public StorageVersionManager StorageVersionManager { get; set; } = null!;
}

public class StorageChangeProperties;
