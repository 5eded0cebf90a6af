/*
 * Adds a list of entities as participants of a project, creating the project first when no project
 * id is given. The constructor either reads an existing project from the shared project cache or
 * builds a new one in memory, owned by the logged-in user. _Run inserts that new project, skips
 * system entities, pulls in related contacts when sharing tasks, and sends participants to the
 * cache in batches. It returns the inserted or read project.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using ObjectEntity = PELDEBEX.ServerCluster.Object.Entity;
using EntityNames = PELDEBEX.Library.ClientLibrary.Entity;
using Shared = PELDEBEX.Client.Access.Cache.Shared;

namespace PELDEBEX.Client.Entity;

public class ShareProjectWorker : AsyncWorker<ShareProjectArgs, ProjectLong>
{
    private ShareProjectArgs mShareProjectArgs;

    private readonly Guid mProjectId;

    private ProjectLong mProjectLong;

    /// <summary>
    /// An empty projectId means a new project that is only built here and not stored until _Run;
    /// for an existing project, projectName is ignored.
    /// </summary>
    public ShareProjectWorker(Guid projectId, string projectName)
    {
        mProjectId = projectId;
        if (mProjectId != Guid.Empty)
        {
            mProjectLong = Shared.ProjectDB.Read(mProjectId);
            return;
        }

        mProjectLong = new ProjectLong();
        mProjectLong.Project = new Project();
        mProjectLong.Project.OwnerId = Global.Global.LoginUserId;
        mProjectLong.OwnerEntity = new ObjectEntity(EntityType.User, Global.Global.LoginUserId);
        mProjectLong.Project.Name = projectName;
        mProjectLong.Project.TypeId = Guid.Empty;
        mProjectLong.Project.AllowEditStatus = true;
        mProjectLong.Project.AllowEditPercentComplete = true;
        mProjectLong.Project.AllowEditAll = true;
        // Sets every ItemPanel flag except None, so the new project allows all item panels.
        foreach (ItemPanel value in Enum.GetValues(typeof(ItemPanel)))
        {
            if (value != ItemPanel.None)
            {
                mProjectLong.Project.AllowItemPanels |= value;
            }
        }

        mProjectLong.Project.Name = projectName;
        mProjectLong.Project.TicketId = GetDefaultTicketId();
        mProjectLong.Project.IsRemoved = false;
        mProjectLong.MemberEntities = Array.Empty<ObjectEntity>();
    }

    protected override ProjectLong _Run(ShareProjectArgs param)
    {
        var processed = 0L;
        string text = mProjectId == Guid.Empty
            ? LanguageService.GetString("ID_TEXT_LABEL_PROCESSING", EntityNames.GetEntityName(EntityType.Project, true, false))
            : LanguageService.GetString("ID_TEXT_LABEL_PROCESSING", EntityNames.GetEntityName(EntityType.Project, true, false));
        OnWorkerProgress(processed, param.EntitiesToShare.Count, text);
        mShareProjectArgs = param;
        // Replaces the in-memory project with what Insert returns, so the ProjectItem below
        // reflects the stored project.
        if (mProjectId == Guid.Empty) mProjectLong = Shared.ProjectDB.Insert(Global.Global.FrmMain, mProjectLong);

        ProjectItem projectEntity = new ProjectItem(new ProjectShort(mProjectLong.Project));
        var sendNotifyEmail = Shared.ProjectDB.GetSendNotifyEmail();
        var list = new List<IEntityItem>();
        for (var i = 0; i < param.EntitiesToShare.Count; i++)
        {
            var entityItem = param.EntitiesToShare[i];
            // System entities skip both the participant list and the processed count, so final
            // progress can stay below the total.
            if (entityItem.IfSystem)
                continue;
            list.Add(entityItem);
            // For tasks, each related contact that is not a system item joins the same batch as
            // its task without adding to processed.
            if (mShareProjectArgs.TypeToShare == EntityType.Task)
            {
                ContactItem[] contacts = Shared.ContactDB.ContactsFromEntity(entityItem, EntityRelationType.Related);
                if (contacts != null)
                {
                    foreach (var contact in contacts)
                        if (!contact.IfSystem)
                            list.Add(contact);
                }
            }

            processed++;
            // Flushes after every 500 source positions (i = 499, 999, …); a batch may exceed 500
            // items when task contacts were added.
            if (i % 500 == 499)
            {
                Shared.ProjectDB.InsertProjectParticipants(projectEntity, list, sendNotifyEmail);
                list.Clear();
                OnWorkerProgress(processed, param.EntitiesToShare.Count, text);
            }
        }

        // Sends the remainder; with 1,200 entities the loop flushes at 500 and 1,000 and this call
        // sends the rest.
        if (list.Count > 0)
        {
            Shared.ProjectDB.InsertProjectParticipants(projectEntity, list, sendNotifyEmail);
            OnWorkerProgress(processed, param.EntitiesToShare.Count, text);
        }

        return mProjectLong;
    }

    private string GetDefaultTicketId()
    {
        return "4-M12-C30-7-W18-5-Y29";
    }
}
