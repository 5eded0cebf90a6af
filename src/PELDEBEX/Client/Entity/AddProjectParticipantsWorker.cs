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
        OnWorkerProgress(currentCount, param.EntitiesToAdd.Length, LanguageService.GetString(StringTable.Get(18672), (object) currentCount, (object) param.EntitiesToAdd.Length, param.EntitiesToAdd.Length == 1 ? (object) LanguageService.GetString(StringTable.Get(18788)).ToLower() : (object) LanguageService.GetString(StringTable.Get(18732)).ToLower()));
        this.mData = param;
        System.Collections.Generic.IList<IEntityItem> iEntityItemList = (System.Collections.Generic.IList<IEntityItem>) new System.Collections.Generic.List<IEntityItem>();
        for (int index = 0; index < param.EntitiesToAdd.Length; ++index)
        {
            IEntityItem entitiesToAdd = param.EntitiesToAdd[index];
            iEntityItemList.Add(entitiesToAdd);
            ++currentCount;
            if (index % 500 == 499)
            {
                ProjectDB.InsertProjectParticipants(this.mData.Project, iEntityItemList, this.mData.SendEmailNotification);
                OnWorkerProgress(currentCount, param.EntitiesToAdd.Length, LanguageService.GetString(StringTable.Get(18672), (object) currentCount, (object) param.EntitiesToAdd.Length, param.EntitiesToAdd.Length == 1 ? (object) LanguageService.GetString(StringTable.Get(18788)).ToLower() : (object) LanguageService.GetString(StringTable.Get(18732)).ToLower()));
                ShareRelatedEntities(iEntityItemList);
                iEntityItemList.Clear();
            }
        }
        if (iEntityItemList.Count > 0)
        {
            ProjectDB.InsertProjectParticipants(this.mData.Project, iEntityItemList, this.mData.SendEmailNotification);
            OnWorkerProgress(currentCount, param.EntitiesToAdd.Length, LanguageService.GetString(StringTable.Get(18672), (object) currentCount, (object) param.EntitiesToAdd.Length, param.EntitiesToAdd.Length == 1 ? (object) LanguageService.GetString(StringTable.Get(18788)).ToLower() : (object) LanguageService.GetString(StringTable.Get(18732)).ToLower()));
            ShareRelatedEntities(iEntityItemList);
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
        foreach (IEntityItem participant in (System.Collections.Generic.IEnumerable<IEntityItem>) participants)
        {
            if (participant.EntityType == EntityType.Contact & shareContactCompanies)
            {
                System.Guid[] relatedIds = EntityRelationDB.ListAllIds(EntityType.Contact, participant.Id, EntityType.Company, EntityRelationType.EntityParentIsChild);
                if (relatedIds != null)
                {
                    foreach (System.Guid entityId2 in relatedIds)
                    {
                        if (!CompanyDB.CompanyFromCompanyId(entityId2).IfSystem)
                        {
                            EntityRelationItem entityRelationItem = new EntityRelationItem(EntityType.Project, this.mData.Project.ProjectId, EntityType.Company, entityId2, EntityRelationType.EntityChildIsParent);
                            if (!EntityRelationDB.Contains(entityRelationItem))
                                EntityRelationDB.Insert((object) this, entityRelationItem);
                        }
                    }
                }
            }
            else if (participant.EntityType == EntityType.Company & shareCompanyContacts)
            {
                System.Guid[] relatedIds = EntityRelationDB.ListAllIds(EntityType.Company, participant.Id, EntityType.Contact, EntityRelationType.EntityParentIsChild);
                if (relatedIds != null)
                {
                    foreach (System.Guid entityId2 in relatedIds)
                    {
                        if (!ContactDB.ContactFromContactId(entityId2).IfSystem)
                        {
                            EntityRelationItem entityRelationItem = new EntityRelationItem(EntityType.Project, this.mData.Project.ProjectId, EntityType.Contact, entityId2, EntityRelationType.EntityChildIsParent);
                            if (!EntityRelationDB.Contains(entityRelationItem))
                                EntityRelationDB.Insert((object) this, entityRelationItem);
                        }
                    }
                }
            }
        }
    }
}
