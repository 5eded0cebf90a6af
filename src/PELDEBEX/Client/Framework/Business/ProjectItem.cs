/*
 * Builds a project business item either from a short project record, which gives the name, owner
 * and edit rights, or from a full record, which also adds status, priority, dates and progress.
 */
using System;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business;

public class ProjectItem : EntityItem
{
    public ProjectItem(Guid id) : base(EntityType.Project, id)
    {
    }

    public ProjectItem(ProjectShort project) : this(project.Id)
    {
        Name = project.Name;
        OwnerId = project.OwnerId;
        AllowEditAll = project.AllowEditAll;
    }

    /// <summary>
    /// The full record is converted to a short one first, so the chained constructor fills the
    /// name, owner and AllowEditAll; the body then adds the remaining fields.
    /// </summary>
    public ProjectItem(ProjectLong projectLong) : this(new ProjectShort(projectLong.Project))
    {
        Project project = projectLong.Project;
        Status = project.Status;
        Priority = project.Priority;
        StartDate = project.StartDate;
        DueDate = project.DueDate;
        PercentComplete = project.PercentComplete;
        Name = projectLong.Project.Name;
        OwnerId = projectLong.Project.OwnerId;
        AllowEditAll = projectLong.Project.AllowEditAll;
        StartDate = projectLong.Project.StartDate;
        DueDate = projectLong.Project.DueDate;
    }

    public string ProjectName => Name;
    public bool AllowEditAll { get; set; }
    public Guid ProjectId => Id;
    /// <summary>
    /// Status and Priority hold ids as Guids, not enum values.
    /// </summary>
    public Guid Status { get; set; }
    public Guid Priority { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime DueDate { get; set; }
    public float PercentComplete { get; set; }
}
