using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Roster.EventArgs;

/// <summary>
/// Asks the roster module to add the entities to the roster.
/// </summary>
public class AddRosterMemberArgs : System.EventArgs
{
    public AddRosterMemberArgs(IList<ServerCluster.Object.Entity> entities) => Entities = entities;

    public IList<ServerCluster.Object.Entity> Entities { get; }
}
