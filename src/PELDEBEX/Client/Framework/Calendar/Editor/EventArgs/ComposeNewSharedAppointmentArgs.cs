using System;
using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Calendar.Editor.EventArgs;

/// <summary>
/// Asks the calendar for a new appointment in the shared calendar of the user.
/// </summary>
public class ComposeNewSharedAppointmentArgs : ComposeNewAppointmentArgs
{
    public ComposeNewSharedAppointmentArgs(string subject, IList<ServerCluster.Object.Entity> entities, Guid userId) : base(subject, entities) => UserId = userId;

    public Guid UserId { get; }
}
