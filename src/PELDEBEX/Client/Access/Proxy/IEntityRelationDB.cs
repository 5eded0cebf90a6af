using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Proxy;

public interface IEntityRelationDB
{
    /// <summary>The ids of the entities of <paramref name="relatedType"/> related to the entity, whichever side of the relation it is on.</summary>
    Guid[] ListAllIds(EntityType entityType, Guid entityId, EntityType relatedType, EntityRelationType relationType);
}
