using System;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Proxy;

public interface IEntityRelationDB
{
    /// <summary>The ids of the entities of <paramref name="relatedType"/> related to the entity under the relation type.</summary>
    Guid[] ListAllIds(EntityType entityType, Guid entityId, EntityType relatedType, EntityRelationType relationType);

    bool Contains(EntityRelationItem relation);
    void Insert(EntityRelationItem relation);
    void Delete(EntityRelationItem relation);

    /// <summary>Deletes the entity with every relation it has.</summary>
    void DeleteEntity(EntityType entityType, Guid entityId);
}
