using System;

namespace PELDEBEX.ServerCluster.Object;

/// <summary>
/// An entity's type and id: what relations, owners and permissions point at.
/// </summary>
[Serializable]
public class Entity
{
    public Entity()
    {
    }

    public Entity(EntityType entityType, Guid id)
    {
        EntityType = entityType;
        Id = id;
    }

    public EntityType EntityType { get; set; }
    public Guid Id { get; set; }

    public Entity Clone() => new Entity(EntityType, Id);

    public override bool Equals(object obj) => obj is Entity other && other.EntityType == EntityType && other.Id == Id;

    public override int GetHashCode() => Id.GetHashCode() ^ (int)EntityType;
}
