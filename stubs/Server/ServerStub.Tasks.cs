// Stand-in for the PELDEBEX server: task templates and the tasks they create.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

public partial class ServerStub : ITaskTemplateListBuildDB
{
    IList<TaskTemplateListListView> ITaskTemplateListBuildDB.ReadAll()
    {
        lock (Data) return Data.TaskTemplates.Select(m => new TaskTemplateListListView { Id = m.Id, Name = m.Name }).ToList();
    }

    void ITaskTemplateListBuildDB.CreateTasks(Guid taskTemplateListId, EntityType entityType, IList<Guid> entityIds)
    {
        lock (Data)
        {
            TaskTemplate template = Data.TaskTemplates.First(m => m.Id == taskTemplateListId);
            foreach (Guid entityId in entityIds)
            foreach (string subject in template.Tasks)
            {
                var task = new ServerTask { Id = Guid.NewGuid(), Subject = subject };
                Data.Tasks.Add(task);
                Data.Relations.Add(new EntityRelationItem(EntityType.Task, task.Id, entityType, entityId, EntityRelationType.Related));
            }
        }
    }
}
