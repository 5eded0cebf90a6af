namespace PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs;

/// <summary>
/// Asks the item forms to open the entity for editing.
/// </summary>
public class LoadFormArgs : System.EventArgs
{
    public LoadFormArgs(ServerCluster.Object.Entity entity) => Entity = entity;

    public ServerCluster.Object.Entity Entity { get; }
}
