// Stand-in for the PELDEBEX server: projects and their participants.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

public partial class ServerStub : IProjectDB
{
    ProjectLong IProjectDB.Read(Guid projectId) => Data.Projects.FirstOrDefault(m => m.Project.Id == projectId);

    ProjectLong IProjectDB.Insert(ProjectLong projectLong)
    {
        lock (Data)
        {
            projectLong.Project.Id = Guid.NewGuid();
            Data.Projects.Add(projectLong);
            return projectLong;
        }
    }

    IList<ProjectShort> IProjectDB.LoadAllProjectsByUserId(Guid userId) =>
        Data.Projects.Select(m => m.Project)
            .Where(m => !m.IsRemoved && (m.OwnerId == userId || Data.Permissions.Any(p => p.EntityType == EntityType.Project && p.EntityId == m.Id && p.UserId == userId)))
            .Select(m => new ProjectShort(m)).ToList();

    /// <summary>Adds the participants; the stand-in sends no notification email.</summary>
    void IProjectDB.InsertProjectParticipants(Guid projectId, IList<ServerCluster.Object.Entity> participants, bool sendNotifyEmail)
    {
        lock (Data)
        {
            foreach (ServerCluster.Object.Entity participant in participants)
            {
                var relation = new EntityRelationItem(EntityType.Project, projectId, participant.EntityType, participant.Id, EntityRelationType.Relation);
                if (!Data.Relations.Contains(relation)) Data.Relations.Add(relation);
            }
        }
    }

    bool IProjectDB.GetSendNotifyEmail(Guid userId) => Data.Users.FirstOrDefault(m => m.Id == userId)?.SendNotifyEmail ?? false;
}
