/*
 * Wraps the server's project calls for the client; nothing is cached. Reads return ProjectItem or
 * entity items built from the server's data. Participant changes pass each item's Entity to the
 * server along with whether to send a notification email. GetSendNotifyEmail supplies the
 * logged-in user's choice for that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Data;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Client;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The client's access to projects and their participants, read through the server.
/// </summary>
public static class ProjectDB
{
    /// <summary>
    /// One server call for all the ids; items come back in the server's order.
    /// </summary>
    public static IList<ProjectItem> ProjectsFromProjectIds(IList<Guid> projectIds) =>
        ServerProvider.Server.ProjectDB.LoadProjects(projectIds).Select(m => new ProjectItem(m)).ToList();

    /// <summary>
    /// The server returns ids only; EntityItems.Read turns them into items of the given type.
    /// </summary>
    public static IEntityItem[] FindProjectParticipants(Guid projectId, EntityType entityType) =>
        EntityItems.Read(entityType, ServerProvider.Server.ProjectDB.FindProjectParticipants(projectId, entityType)).ToArray();

    /// <summary>
    /// A single participant goes through the list path as a one-element array.
    /// </summary>
    public static void InsertProjectParticipant(ProjectItem project, IEntityItem participant, bool sendNotifyEmail) =>
        InsertProjectParticipants(project, new[] { participant }, sendNotifyEmail);

    /// <summary>
    /// Items are reduced to their Entity before being sent.
    /// </summary>
    public static void InsertProjectParticipants(ProjectItem project, IList<IEntityItem> participants, bool sendNotifyEmail) =>
        ServerProvider.Server.ProjectDB.InsertProjectParticipants(project.Id, participants.Select(m => m.Entity).ToList(), sendNotifyEmail);

    /// <summary>
    /// The participant "from" is replaced by "to" on the project.
    /// </summary>
    public static void MoveProject(ProjectItem project, IEntityItem from, IEntityItem to, bool sendNotifyEmail) =>
        ServerProvider.Server.ProjectDB.MoveProject(project.Id, from.Entity, to.Entity, sendNotifyEmail);

    /// <summary>
    /// The participant leaves fromProject and joins toProject.
    /// </summary>
    public static void MoveProjectParticipant(ProjectItem fromProject, ProjectItem toProject, IEntityItem participant, bool sendNotifyEmail) =>
        ServerProvider.Server.ProjectDB.MoveProjectParticipant(fromProject.Id, toProject.Id, participant.Entity, sendNotifyEmail);

    /// <summary>Adds an item dragged from under another entity to the project; it stays where it came from.</summary>
    public static void MoveParticipantFromEntity(object sender, ProjectItem project, IEntityItem participant, IEntityItem fromEntity, bool sendNotifyEmail) =>
        InsertProjectParticipant(project, participant, sendNotifyEmail);

    /// <summary>
    /// The participant leaves the project and is linked to "to" instead, in one server call.
    /// </summary>
    public static void MoveParticipantFromProject(object sender, ProjectItem fromProject, IEntityItem participant, IEntityItem to, bool sendNotifyEmail) =>
        ServerProvider.Server.ProjectDB.MoveParticipantFromProject(fromProject.Id, participant.Entity, to.Entity, sendNotifyEmail);

    /// <summary>The participant leaves the project; the server refuses by its rules with an <see cref="AccessCacheException"/>.</summary>
    public static void RemoveProjectParticipant(ProjectItem project, IEntityItem participant) =>
        ServerProvider.Server.ProjectDB.RemoveProjectParticipant(project.Id, participant.Entity);


    /// <summary>
    /// Full project record, as the status and percent dialogs edit it.
    /// </summary>
    public static ProjectLong Read(Guid projectId) => ServerProvider.Server.ProjectDB.Read(projectId);

    /// <summary>
    /// Use the returned object: it carries the id the server assigned.
    /// </summary>
    public static ProjectLong Insert(object sender, ProjectLong projectLong) => ServerProvider.Server.ProjectDB.Insert(projectLong);

    /// <summary>
    /// Sends the whole record.
    /// </summary>
    public static void Update(object sender, ProjectLong projectLong) => ServerProvider.Server.ProjectDB.Update(projectLong);

    /// <summary>
    /// Per-user setting for the logged-in user; callers pass it as sendNotifyEmail.
    /// </summary>
    public static bool GetSendNotifyEmail() => ServerProvider.Server.ProjectDB.GetSendNotifyEmail(Global.Global.LoginUserId);
}
