using System;

namespace PELDEBEX.ServerCluster.Entity;

/// <summary>
/// A project as lists show it.
/// </summary>
[Serializable]
public class ProjectShort
{
    public ProjectShort(Project project)
    {
        Id = project.Id;
        Name = project.Name;
        OwnerId = project.OwnerId;
        AllowEditAll = project.AllowEditAll;
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid OwnerId { get; set; }
    public bool AllowEditAll { get; set; }

    /// <summary>The older name of <see cref="OwnerId"/>.</summary>
    public Guid AuthorUser => OwnerId;
}
