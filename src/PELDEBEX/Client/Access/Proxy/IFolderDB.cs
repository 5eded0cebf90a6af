using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Access.Proxy;

/// <summary>
/// Document folder lookups; here only an entity's root folder.
/// </summary>
public interface IFolderDB
{
    /// <summary>The entity's root document folder.</summary>
    FolderShort FolderRoot(ServerCluster.Object.Entity entity);
}
