namespace PELDEBEX.Client.Framework.Comment.EventArgs;

/// <summary>
/// Asks the comment manager for the entity's summary.
/// </summary>
public class CommentEventArgs : System.EventArgs
{
    public CommentEventArgs(ServerCluster.Object.Entity entity) => Entity = entity;

    public ServerCluster.Object.Entity Entity { get; }
}
