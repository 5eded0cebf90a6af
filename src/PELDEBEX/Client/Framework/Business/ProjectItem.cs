using System;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business;

public class ProjectItem : EntityItem
{
    public ProjectItem(Guid id) : base(EntityType.Project, id)
    {
    }

    public ProjectItem(ProjectLong projectLong) : this(projectLong.Project.Id)
    {
        Name = projectLong.Project.Name;
        OwnerId = projectLong.Project.OwnerId;
        AllowEditAll = projectLong.Project.AllowEditAll;
    }

    public string ProjectName => Name;
    public bool AllowEditAll { get; set; }
    public Guid ProjectId => Id;
}
