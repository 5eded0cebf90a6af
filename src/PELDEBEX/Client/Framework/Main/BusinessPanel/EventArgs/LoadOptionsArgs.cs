using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;

/// <summary>
/// What a business panel lists: the entities of the types it may switch between that are related to
/// the parent entity under its relation; without a parent, what belongs to the logged-in user.
/// </summary>
public class LoadOptionsArgs : System.EventArgs
{
    public LoadOptionsArgs(bool showProjects, bool showCompanies, bool showContacts, bool showCategories, bool singleSelect)
        : this(showProjects, showCompanies, showContacts, showCategories, singleSelect, null, null, null, null, null)
    {
    }

    /// <param name="entityType">The type shown first; it is shown whatever the flags say.</param>
    /// <param name="childPanelRelations">The relations an item dropped onto a listed one may take; by default those of <see cref="Library.Config.ChildRelations"/>.</param>
    /// <param name="name">The panel control's name.</param>
    public LoadOptionsArgs(bool showProjects, bool showCompanies, bool showContacts, bool showCategories, bool singleSelect,
        IEntityItem parentEntity, EntityRelationType? parentRelation, EntityType? entityType,
        IDictionary<EntityType, IList<EntityRelationType>> childPanelRelations, string name)
    {
        if (entityType != null) EntityTypes.Add(entityType.Value);
        if (showContacts && entityType != EntityType.Contact) EntityTypes.Add(EntityType.Contact);
        if (showCompanies && entityType != EntityType.Company) EntityTypes.Add(EntityType.Company);
        if (showProjects && entityType != EntityType.Project) EntityTypes.Add(EntityType.Project);
        if (showCategories && entityType != EntityType.Category) EntityTypes.Add(EntityType.Category);
        SingleSelect = singleSelect;
        ParentEntity = parentEntity;
        ParentRelation = parentRelation;
        ChildPanelRelations = childPanelRelations;
        Name = name;
    }

    /// <summary>The types the panel switches between, the first shown first.</summary>
    public IList<EntityType> EntityTypes { get; } = new List<EntityType>();

    public bool SingleSelect { get; }
    public IEntityItem ParentEntity { get; }
    public EntityRelationType? ParentRelation { get; }
    public IDictionary<EntityType, IList<EntityRelationType>> ChildPanelRelations { get; }
    public string Name { get; }
}
