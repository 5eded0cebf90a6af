using System;

namespace PELDEBEX.ServerCluster.Entity;

[Serializable]
public class Category
{
    public Guid Id { get; set; }
    public Guid OwnerId { get; set; }
    public string Name { get; set; }
}
