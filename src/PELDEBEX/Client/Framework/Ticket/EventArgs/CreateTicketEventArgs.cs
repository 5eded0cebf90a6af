using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Ticket.EventArgs;

/// <summary>
/// Asks the ticket module for a new ticket with the subject, related to the entities.
/// </summary>
public class CreateTicketEventArgs : System.EventArgs
{
    public CreateTicketEventArgs(string subject = null, IList<ServerCluster.Object.Entity> entities = null)
    {
        Subject = subject;
        Entities = entities ?? new List<ServerCluster.Object.Entity>();
    }

    public string Subject { get; }
    public IList<ServerCluster.Object.Entity> Entities { get; }
}
