// Stand-in for the PELDEBEX server: projects and their participants.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

// Participants are Project -> Contact|Company `Relation`s (see ServerStub.Relations.cs); the stand-in sends no notification mails.
public partial class ServerStub : IProjectDB
{
    IList<ProjectLong> IProjectDB.LoadProjects(IList<Guid> projectIds)
    {
        lock (Data) return Data.Projects.Where(m => projectIds.Contains(m.Project.Id)).ToList();
    }

    Guid[] IProjectDB.FindProjectParticipants(Guid projectId, EntityType entityType) =>
        Related(EntityType.Project, projectId, entityType, EntityRelationType.Relation).ToArray();

    void IProjectDB.InsertProjectParticipants(Guid projectId, IList<Entity> participants, bool sendNotifyEmail)
    {
        foreach (Entity participant in participants) Link(Participant(projectId, participant));
    }

    void IProjectDB.MoveProject(Guid projectId, Entity from, Entity to, bool sendNotifyEmail)
    {
        Unlink(Participant(projectId, from));
        Link(Participant(projectId, to));
    }

    void IProjectDB.MoveProjectParticipant(Guid fromProjectId, Guid toProjectId, Entity participant, bool sendNotifyEmail)
    {
        Unlink(Participant(fromProjectId, participant));
        Link(Participant(toProjectId, participant));
    }

    void IProjectDB.MoveParticipantFromProject(Guid projectId, Entity participant, Entity to, bool sendNotifyEmail)
    {
        Unlink(Participant(projectId, participant));
        Link(new EntityRelationItem(to.EntityType, to.Id, participant.EntityType, participant.Id, EntityRelationType.Link));
    }

    /// <summary>Refuses to take the last participant or the contact of the project's manager (its owner) away.</summary>
    void IProjectDB.RemoveProjectParticipant(Guid projectId, Entity participant)
    {
        lock (Data)
        {
            if (!IsRelated(Participant(projectId, participant))) return;
            if (Related(EntityType.Project, projectId, EntityType.Contact, EntityRelationType.Relation).Count + Related(EntityType.Project, projectId, EntityType.Company, EntityRelationType.Relation).Count == 1)
                throw new AccessCacheException(AccessCacheExceptionType.ProjectContainsOnlyOneProjectParticpantException);
            Guid managerId = Data.Projects.First(m => m.Project.Id == projectId).Project.OwnerId;
            if (participant.EntityType == EntityType.Contact && Data.Users.Any(m => m.Id == managerId && m.ContactId == participant.Id))
                throw new AccessCacheException(AccessCacheExceptionType.AssignedProjectParticipantExistsException);
            Unlink(Participant(projectId, participant));
        }
    }

    private static EntityRelationItem Participant(Guid projectId, Entity participant) =>
        new EntityRelationItem(EntityType.Project, projectId, participant.EntityType, participant.Id, EntityRelationType.Relation);

    ProjectLong IProjectDB.Read(Guid projectId) => Data.Projects.FirstOrDefault(m => m.Project.Id == projectId);

    void IProjectDB.Update(ProjectLong projectLong)
    {
        lock (Data)
        {
            int index = Data.Projects.FindIndex(m => m.Project.Id == projectLong.Project.Id);
            if (index >= 0) Data.Projects[index] = projectLong;
        }
    }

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

    bool IProjectDB.GetSendNotifyEmail(Guid userId) => Data.Users.FirstOrDefault(m => m.Id == userId)?.SendNotifyEmail ?? false;
}
