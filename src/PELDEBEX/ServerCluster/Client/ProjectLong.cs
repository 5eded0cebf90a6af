using System;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.ServerCluster.Client;

[Serializable]
public class ProjectLong
{
    public Project Project { get; set; } = new Project();
}
