using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Roster.EventArgs;

/// <summary>
/// Asks the roster module for a new day schedule of the entities.
/// </summary>
public class ComposeNewRosterArgs : System.EventArgs
{
    public ComposeNewRosterArgs(IList<ServerCluster.Object.Entity> entities) => Entities = entities;

    public IList<ServerCluster.Object.Entity> Entities { get; }
}
