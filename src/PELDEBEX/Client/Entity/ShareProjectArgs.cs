/*
 * Holds the entities to share into a project and the entity type they are shared as;
 * ShareProjectWorker checks TypeToShare to decide whether each item's related contacts are added
 * too.
 */
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity;

public class ShareProjectArgs
{
    private IList<IEntityItem> entitiesToShare;

    private EntityType typeToShare;

    public ShareProjectArgs(IList<IEntityItem> items, EntityType type)
    {
        TypeToShare = type;
        EntitiesToShare = items;
    }

    public IList<IEntityItem> EntitiesToShare
    {
        get => entitiesToShare;
        set => entitiesToShare = value;
    }

    public EntityType TypeToShare
    {
        get => typeToShare;
        set => typeToShare = value;
    }
}
