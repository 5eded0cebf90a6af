/*
 * Adds each entity in the argument to the project as a participant. The entities are written to
 * the project store in batches of up to 500. After each batch, the companies or contacts related
 * to those participants are linked to the project when the linking settings allow it. Progress is
 * reported once at zero and again after each batch with the running count. The argument is kept in
 * a field because the batch step reads the project from it, and the same project object is
 * returned at the end.
 */
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity;

public class AddProjectParticipantsWorker : AsyncWorker<ProjectParticipantsArgs, ProjectItem>
{
    private ProjectParticipantsArgs mData;

    protected override PELDEBEX.Client.Framework.Business.ProjectItem _Run(ProjectParticipantsArgs param)
    {
        int currentCount = 0;
        // The message takes the done count, the total and a word chosen by the total: one text
        // when exactly one entity is added, the other for any other count, including zero.
        OnWorkerProgress(currentCount, param.EntitiesToAdd.Length, LanguageService.GetString(StringTable.Get(18672), currentCount, param.EntitiesToAdd.Length, param.EntitiesToAdd.Length == 1 ? LanguageService.GetString(StringTable.Get(18788)).ToLower() : LanguageService.GetString(StringTable.Get(18732)).ToLower()));
        this.mData = param;
        System.Collections.Generic.IList<IEntityItem> participants = new System.Collections.Generic.List<IEntityItem>();
        for (int index = 0; index < param.EntitiesToAdd.Length; ++index)
        {
            participants.Add(param.EntitiesToAdd[index]);
            ++currentCount;
            // True after every 500th entity (index 499, 999, ...), so 1,200 entities give two full
            // batches here and a final batch of 200 after the loop.
            if (index % 500 == 499)
            {
                ProjectDB.InsertProjectParticipants(this.mData.Project, participants, this.mData.SendEmailNotification);
                OnWorkerProgress(currentCount, param.EntitiesToAdd.Length, LanguageService.GetString(StringTable.Get(18672), currentCount, param.EntitiesToAdd.Length, param.EntitiesToAdd.Length == 1 ? LanguageService.GetString(StringTable.Get(18788)).ToLower() : LanguageService.GetString(StringTable.Get(18732)).ToLower()));
                ShareRelatedEntities(participants);
                // The list is reused for the next batch, so it is emptied only after the insert
                // and the sharing step have used it.
                participants.Clear();
            }
        }
        // Flushes the remainder. When the total is an exact multiple of 500, or zero, the list is
        // empty here and nothing more is inserted or reported.
        if (participants.Count > 0)
        {
            ProjectDB.InsertProjectParticipants(this.mData.Project, participants, this.mData.SendEmailNotification);
            OnWorkerProgress(currentCount, param.EntitiesToAdd.Length, LanguageService.GetString(StringTable.Get(18672), currentCount, param.EntitiesToAdd.Length, param.EntitiesToAdd.Length == 1 ? LanguageService.GetString(StringTable.Get(18788)).ToLower() : LanguageService.GetString(StringTable.Get(18732)).ToLower()));
            ShareRelatedEntities(participants);
        }
        return this.mData.Project;
    }

    private void ShareRelatedEntities(System.Collections.Generic.IList<IEntityItem> participants)
    {
        bool shareCompanyContacts = false;
        bool shareContactCompanies = false;
        AdministrationSettings<PELDEBEX.Client.Config.Linking> linkingSettings = Administration.LinkingSettings;
        if (linkingSettings[PELDEBEX.Client.Config.Linking.AllowShareContactsCompaniesProject].IsAllowed)
            shareContactCompanies = true;
        if (linkingSettings[PELDEBEX.Client.Config.Linking.AllowShareCompanysContactsProject].IsAllowed)
            shareCompanyContacts = true;
        // A contact brings in the companies related to it by EntityParentIsChild, and a company
        // brings in its contacts the same way. Each one is linked to the project as an
        // EntityChildIsParent relation.
        foreach (IEntityItem participant in participants)
        {
            if (participant.EntityType == EntityType.Contact & shareContactCompanies)
            {
                System.Guid[] relatedIds = EntityRelationDB.ListAllIds(EntityType.Contact, participant.Id, EntityType.Company, EntityRelationType.EntityParentIsChild);
                // A null result means there is nothing to share. Each found id is looked up so
                // that system companies are skipped.
                if (relatedIds != null)
                {
                    foreach (System.Guid relatedId in relatedIds)
                    {
                        if (!CompanyDB.CompanyFromCompanyId(relatedId).IfSystem)
                        {
                            EntityRelationItem entityRelationItem = new EntityRelationItem(EntityType.Project, this.mData.Project.ProjectId, EntityType.Company, relatedId, EntityRelationType.EntityChildIsParent);
                            // Checked first so that a company reached through several contacts, or
                            // in several batches, gets one relation.
                            if (!EntityRelationDB.Contains(entityRelationItem))
                                EntityRelationDB.Insert(this, entityRelationItem);
                        }
                    }
                }
            }
            else if (participant.EntityType == EntityType.Company & shareCompanyContacts)
            {
                // Mirror of the contact branch: the company's related contacts are linked unless
                // they are system contacts or already linked.
                System.Guid[] relatedIds = EntityRelationDB.ListAllIds(EntityType.Company, participant.Id, EntityType.Contact, EntityRelationType.EntityParentIsChild);
                if (relatedIds != null)
                {
                    foreach (System.Guid relatedId in relatedIds)
                    {
                        if (!ContactDB.ContactFromContactId(relatedId).IfSystem)
                        {
                            EntityRelationItem entityRelationItem = new EntityRelationItem(EntityType.Project, this.mData.Project.ProjectId, EntityType.Contact, relatedId, EntityRelationType.EntityChildIsParent);
                            if (!EntityRelationDB.Contains(entityRelationItem))
                                EntityRelationDB.Insert(this, entityRelationItem);
                        }
                    }
                }
            }
        }
    }
}
