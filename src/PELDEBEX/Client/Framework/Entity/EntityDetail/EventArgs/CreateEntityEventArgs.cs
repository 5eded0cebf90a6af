using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs;

/// <summary>
/// Asks for a new note with the subject, related to the entities.
/// </summary>
public class CreateEntityEventArgs : System.EventArgs
{
    public CreateEntityEventArgs(string subject = null, IList<ServerCluster.Object.Entity> entities = null)
    {
        Subject = subject;
        Entities = entities ?? new List<ServerCluster.Object.Entity>();
    }

    public string Subject { get; }
    public IList<ServerCluster.Object.Entity> Entities { get; }
}
