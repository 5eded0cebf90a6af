using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Task;

/// <summary>
/// Asks the task module for a new task with the subject, related to the entities.
/// </summary>
public class CreateTaskEventArgs : System.EventArgs
{
    public CreateTaskEventArgs(string subject = null, IList<ServerCluster.Object.Entity> entities = null)
    {
        Subject = subject;
        Entities = entities ?? new List<ServerCluster.Object.Entity>();
    }

    public string Subject { get; }
    public IList<ServerCluster.Object.Entity> Entities { get; }
}
