using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Client;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The client's access to projects and their participants, read through the server.
/// </summary>
public static class ProjectDB
{
    public static ProjectLong Read(Guid projectId) => ServerProvider.Server.ProjectDB.Read(projectId);
}
