/*
 * Maps the entity type of a panel to the relation types that items of each other type may take
 * when linked to it; the business panel uses it when it was loaded without relations.
 */
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.Config;

/// <summary>
/// The relation types an item dropped onto an item of a panel may take, by the dropped item's type.
/// </summary>
public static class ChildRelations
{
    /// <summary>
    /// Each call builds a new dictionary, and any type other than contact, company or project gets
    /// an empty one. For projects there is no project key, so no project-to-project relation is
    /// offered. Company to company offers three relation types; every other pair offers one.
    /// </summary>
    public static IDictionary<EntityType, IList<EntityRelationType>> Of(EntityType panelEntityType) => panelEntityType switch
    {
        EntityType.Contact => new Dictionary<EntityType, IList<EntityRelationType>>
        {
            [EntityType.Contact] = new[] { EntityRelationType.Related },
            [EntityType.Company] = new[] { EntityRelationType.Work },
            [EntityType.Project] = new[] { EntityRelationType.Relation }
        },
        EntityType.Company => new Dictionary<EntityType, IList<EntityRelationType>>
        {
            [EntityType.Contact] = new[] { EntityRelationType.Work },
            [EntityType.Company] = new[] { EntityRelationType.EntityParentIsChild, EntityRelationType.EntityChildIsParent, EntityRelationType.Sibling },
            [EntityType.Project] = new[] { EntityRelationType.Relation }
        },
        EntityType.Project => new Dictionary<EntityType, IList<EntityRelationType>>
        {
            [EntityType.Contact] = new[] { EntityRelationType.Relation },
            [EntityType.Company] = new[] { EntityRelationType.Relation }
        },
        _ => new Dictionary<EntityType, IList<EntityRelationType>>()
    };
}
