using System;

namespace PELDEBEX.ServerCluster.Entity;

/// <summary>
/// The panels a project's window shows.
/// </summary>
[Flags]
public enum ItemPanel
{
    None = 0,
    Participants = 1,
    Tasks = 2,
    Documents = 4
}
