using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Waybill;

/// <summary>
/// Asks the waybill module for a new waybill with the subject, to the entities.
/// </summary>
public class CreateWaybillEventArgs : System.EventArgs
{
    public CreateWaybillEventArgs(string subject = null, IList<ServerCluster.Object.Entity> entities = null)
    {
        Subject = subject;
        Entities = entities ?? new List<ServerCluster.Object.Entity>();
    }

    public string Subject { get; }
    public IList<ServerCluster.Object.Entity> Entities { get; }
}
