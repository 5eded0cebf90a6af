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
        StartDate = projectLong.Project.StartDate;
        DueDate = projectLong.Project.DueDate;
    }

    public string ProjectName => Name;
    public bool AllowEditAll { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime DueDate { get; set; }
}
