using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Client;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The client's access to projects and their participants, read through the server.
/// </summary>
public static class ProjectDB
{
    public static ProjectLong Read(Guid projectId) => ServerProvider.Server.ProjectDB.Read(projectId);

    public static ProjectLong Insert(object sender, ProjectLong projectLong) => ServerProvider.Server.ProjectDB.Insert(projectLong);

    public static bool GetSendNotifyEmail() => ServerProvider.Server.ProjectDB.GetSendNotifyEmail(Global.Global.LoginUserId);

    public static void InsertProjectParticipants(ProjectItem project, IList<IEntityItem> participants, bool sendNotifyEmail) =>
        ServerProvider.Server.ProjectDB.InsertProjectParticipants(project.Id, participants.Select(m => m.Entity).ToList(), sendNotifyEmail);
}
