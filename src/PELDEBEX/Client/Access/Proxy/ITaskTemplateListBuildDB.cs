using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Proxy;

/// <summary>
/// Task templates: lists of tasks the server creates for entities in one go.
/// </summary>
public interface ITaskTemplateListBuildDB
{
    IList<TaskTemplateListListView> ReadAll();

    /// <summary>Creates the template's tasks for each of the entities, related to it.</summary>
    void CreateTasks(Guid taskTemplateListId, EntityType entityType, IList<Guid> entityIds);
}
