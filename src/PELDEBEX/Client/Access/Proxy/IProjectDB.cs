using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Access.Proxy;

public interface IProjectDB
{
    ProjectLong Read(Guid projectId);

    /// <summary>Creates the project; returns it with its new id.</summary>
    ProjectLong Insert(ProjectLong projectLong);

    /// <summary>The projects the user owns or is granted rights on.</summary>
    IList<ProjectShort> LoadAllProjectsByUserId(Guid userId);

    /// <summary>Makes the entities participants of the project (relation Relation), skipping those already in it.</summary>
    void InsertProjectParticipants(Guid projectId, IList<ServerCluster.Object.Entity> participants, bool sendNotifyEmail);

    /// <summary>Whether the user wants participants told by email when they are added.</summary>
    bool GetSendNotifyEmail(Guid userId);
}
