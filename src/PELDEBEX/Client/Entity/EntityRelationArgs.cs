/*
 * Bundles the inputs for linking one target entity to several others under a single relation type,
 * as consumed by InsertEntityRelationsWorker.
 */
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity;

public class EntityRelationArgs
{
    public IEntityItem TargetEntity;

    public IEntityItem[] EntitiesToLink;

    public EntityRelationType RelationType;

    public EntityRelationArgs(IEntityItem targetEntity, IEntityItem[] entitiesToLink, EntityRelationType relationType)
    {
        TargetEntity = targetEntity;
        EntitiesToLink = entitiesToLink;
        RelationType = relationType;
    }
}
