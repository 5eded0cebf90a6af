using System;
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Interface;

/// <summary>
/// A business panel: lists the entities of one type related to a parent entity; the commands act on its selection.
/// </summary>
public interface ISinglePanel
{
    IList<IEntityItem> SelectedEntities { get; }
    EntityType PanelEntityType { get; }
    IEntityItem ParentEntity { get; }
    EntityRelationType ParentRelation { get; }

    /// <summary>The relation types an item dropped onto one of the panel's items may take, by the dropped item's type.</summary>
    IDictionary<EntityType, IList<EntityRelationType>> ChildPanelRelations { get; }

    /// <summary>Deletes the entity and takes it off the panel.</summary>
    void DeleteItem(IEntityItem entity);

    void EnableDisable(EntityType entityType, IList<Guid> entityIds, bool ifDisable);
}
