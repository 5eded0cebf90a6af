using System;

namespace PELDEBEX.ServerCluster.Entity;

[Serializable]
public class Project
{
    public Guid Id { get; set; }
    public Guid OwnerId { get; set; }
    public string Name { get; set; }
    public bool AllowEditAll { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime DueDate { get; set; }
}
