using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Entity;

/// <summary>
/// The entities of one type that a user owns, as one object of rights (may he create or edit them).
/// </summary>
public class OwnerEntity
{
    public OwnerEntity(EntityType entityType, Guid ownerId)
    {
        EntityType = entityType;
        OwnerId = ownerId;
    }

    public EntityType EntityType { get; }
    public Guid OwnerId { get; }
}
