using System;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs;

/// <summary>
/// Asks the item forms for a new item of the type for the user, put under the parent by the relation.
/// </summary>
public class NewFormArgs : System.EventArgs
{
    public NewFormArgs(EntityType entityType, Guid userId, IEntityItem parentEntity, EntityRelationType relationType = EntityRelationType.Belong)
    {
        EntityType = entityType;
        UserId = userId;
        ParentEntity = parentEntity;
        RelationType = relationType;
    }

    public EntityType EntityType { get; }
    public Guid UserId { get; }
    public IEntityItem ParentEntity { get; }
    public EntityRelationType RelationType { get; }
}
