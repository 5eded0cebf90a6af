using System;
using PELDEBEX.ServerCluster.Client;

namespace PELDEBEX.Client.Access.Proxy;

public interface IProjectDB
{
    ProjectLong Read(Guid projectId);
}
