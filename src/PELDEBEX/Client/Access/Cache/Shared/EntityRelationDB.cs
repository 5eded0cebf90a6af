using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The client's access to the relations between entities, read through the server.
/// </summary>
public static class EntityRelationDB
{
    public static Guid[] ListAllIds(EntityType entityType, Guid entityId, EntityType relatedType, EntityRelationType relationType) =>
        ServerProvider.Server.EntityRelationDB.ListAllIds(entityType, entityId, relatedType, relationType);
}
