using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Client;

namespace PELDEBEX.Client.Access.Proxy;

public interface IProjectDB
{
    IList<ProjectLong> LoadProjects(IList<Guid> projectIds);
    Guid[] FindProjectParticipants(Guid projectId, EntityType entityType);
    void InsertProjectParticipants(Guid projectId, IList<ServerCluster.Object.Entity> participants, bool sendNotifyEmail);

    /// <summary>The project's participant <paramref name="from"/> gives way to <paramref name="to"/>.</summary>
    void MoveProject(Guid projectId, ServerCluster.Object.Entity from, ServerCluster.Object.Entity to, bool sendNotifyEmail);

    void MoveProjectParticipant(Guid fromProjectId, Guid toProjectId, ServerCluster.Object.Entity participant, bool sendNotifyEmail);

    /// <summary>The participant leaves the project and is linked to <paramref name="to"/> instead.</summary>
    void MoveParticipantFromProject(Guid projectId, ServerCluster.Object.Entity participant, ServerCluster.Object.Entity to, bool sendNotifyEmail);

    /// <summary>The participant leaves the project; refused (<see cref="Cache.AccessCacheException"/>) for its last participant or its manager's contact.</summary>
    void RemoveProjectParticipant(Guid projectId, ServerCluster.Object.Entity participant);


    ProjectLong Read(Guid projectId);

    /// <summary>Creates the project; returns it with its new id.</summary>
    ProjectLong Insert(ProjectLong projectLong);

    /// <summary>Saves the project's changed fields.</summary>
    void Update(ProjectLong projectLong);

    /// <summary>The projects the user owns or is granted rights on.</summary>
    IList<ProjectShort> LoadAllProjectsByUserId(Guid userId);

    /// <summary>Whether the user wants participants told by email when they are added.</summary>
    bool GetSendNotifyEmail(Guid userId);
}
