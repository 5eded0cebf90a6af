using System;
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Container;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.ServerCluster.Client;

[Serializable]
public class ProjectLong
{
    public Project Project { get; set; } = new Project();
    public List<ProjectMeta> ProjectMetas { get; set; } = new List<ProjectMeta>();
    public EntityExtension Extension { get; set; } = new EntityExtension();
}
