using System;

namespace PELDEBEX.ServerCluster.MetaData;

[Serializable]
public class ProjectMeta : IEntityMeta
{
    public string Name { get; set; }
    public string Description { get; set; }
}
