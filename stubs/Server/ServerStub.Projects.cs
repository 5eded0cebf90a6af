// Stand-in for the PELDEBEX server: projects and their participants.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

public partial class ServerStub : IProjectDB
{
    ProjectLong IProjectDB.Read(Guid projectId) => Data.Projects.FirstOrDefault(m => m.Project.Id == projectId);
}
