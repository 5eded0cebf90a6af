using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Calendar.Editor.EventArgs;

/// <summary>
/// Asks the calendar for a new appointment with the subject, related to the entities.
/// </summary>
public class ComposeNewAppointmentArgs : System.EventArgs
{
    public ComposeNewAppointmentArgs(string subject, IList<ServerCluster.Object.Entity> entities)
    {
        Subject = subject;
        Entities = entities;
    }

    public string Subject { get; }
    public IList<ServerCluster.Object.Entity> Entities { get; }
}
