using System;

namespace PELDEBEX.ServerCluster.MetaData;

[Serializable]
public class CompanyMeta : IEntityMeta
{
    public string Name { get; set; }
    public string Description { get; set; }
}
