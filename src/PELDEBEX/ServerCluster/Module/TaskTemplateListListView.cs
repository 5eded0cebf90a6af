using System;

namespace PELDEBEX.ServerCluster.Module;

/// <summary>
/// A task template as listed for choosing.
/// </summary>
[Serializable]
public class TaskTemplateListListView
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
