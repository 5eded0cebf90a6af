/*
 * Describes a typed relation between two entities and compares by value over all five fields, so
 * equal relations match in dictionaries and sets.
 */
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business;

/// <summary>
/// A relation from one entity (left) to another (right).
/// </summary>
[Serializable]
public class EntityRelationItem
{
    public EntityRelationItem()
    {
    }

    public EntityRelationItem(EntityType leftType, Guid leftId, EntityType rightType, Guid rightId, EntityRelationType relationType)
    {
        LeftType = leftType;
        LeftId = leftId;
        RightType = rightType;
        RightId = rightId;
        RelationType = relationType;
    }

    public EntityType LeftType { get; set; }
    public Guid LeftId { get; set; }
    public EntityType RightType { get; set; }
    public Guid RightId { get; set; }
    public EntityRelationType RelationType { get; set; }

    public override bool Equals(object obj) => obj is EntityRelationItem other && other.LeftType == LeftType && other.LeftId == LeftId
        && other.RightType == RightType && other.RightId == RightId && other.RelationType == RelationType;

    /// <summary>
    /// The hash leaves out both entity types even though Equals compares them, so items that differ
    /// only in type share a hash, which is allowed. Because XOR is symmetric, swapping the left and
    /// right ids also gives the same hash.
    /// </summary>
    public override int GetHashCode() => LeftId.GetHashCode() ^ RightId.GetHashCode() ^ (int)RelationType;
}
