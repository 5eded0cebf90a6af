using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Opportunity.EventArgs;

/// <summary>
/// Asks the opportunity module for a new opportunity with the subject, related to the entities.
/// </summary>
public class CreateOpportunityEventArgs : System.EventArgs
{
    public CreateOpportunityEventArgs(string subject = null, IList<ServerCluster.Object.Entity> entities = null)
    {
        Subject = subject;
        Entities = entities ?? new List<ServerCluster.Object.Entity>();
    }

    public string Subject { get; }
    public IList<ServerCluster.Object.Entity> Entities { get; }
}
