using System;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.ServerCluster.Object;

/// <summary>
/// Rights a user is granted on another user's entity.
/// </summary>
[Serializable]
public class Permission
{
    public EntityType EntityType { get; set; }
    public Guid EntityId { get; set; }
    public Guid UserId { get; set; }
    public AccessRight Rights { get; set; }
}
