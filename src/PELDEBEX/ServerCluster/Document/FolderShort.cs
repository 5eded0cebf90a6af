using System;

namespace PELDEBEX.ServerCluster.Document;

/// <summary>
/// A document folder of an entity.
/// </summary>
[Serializable]
public class FolderShort
{
    public Guid Id { get; set; }
    public Object.Entity Entity { get; set; }
}
