using System;

namespace PELDEBEX.ServerCluster.Entity;

/// <summary>
/// A status or priority a project can take.
/// </summary>
[Serializable]
public class ProjectProperty
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// Says whether this entry is a project status or a priority.
    /// </summary>
    public ProjectPropertyType PropertyType { get; set; }

    /// <summary>The property's status icon; -1 for none.</summary>
    public int IconIndex { get; set; } = -1;
}
