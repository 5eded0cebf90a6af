using System;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Proxy;

public interface IPermissionDB
{
    /// <summary>The rights the user is granted on an entity he doesn't own.</summary>
    AccessRight GetRights(EntityType entityType, Guid entityId, Guid userId);
}
