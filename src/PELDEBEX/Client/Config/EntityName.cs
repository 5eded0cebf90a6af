using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Config;

/// <summary>
/// The names the entities go by in this installation.
/// </summary>
public static class EntityName
{
    public static string Project => Library.ClientLibrary.Entity.GetEntityName(EntityType.Project);
}
