/*
 * Permission bits in which Update and SaveObject are other names for Edit, and FullControl sets
 * all four bits (15).
 */
using System;

namespace PELDEBEX.ServerCluster.Entity;

[Flags]
public enum AccessRight
{
    None = 0,
    Read = 1,
    Create = 2,
    Edit = 4,
    Update = Edit,
    SaveObject = Edit,
    Delete = 8,
    FullControl = Read | Create | Edit | Delete
}
