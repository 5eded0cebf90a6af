/*
 * Moves, links and adds the dropped items between projects, contacts, companies and MyDesk
 * entries, asking the user before each change and writing through ProjectDB and EntityRelationDB.
 * Each public entry point loops over the dropped items and skips or stops on system entities,
 * missing edit rights, existing relations or existing participants. A local 'for all' flag and the
 * last dialog answer are shared across the loop, and passed by reference into MoveEntityToEntity,
 * so one answer can cover the remaining items. After a new participant or relation is stored,
 * UpdateRelatedEntities spreads it to linked contacts, companies and desks according to the
 * administration linking settings. Exceptions in the entry points are logged and shown as one
 * generic warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Interface;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Entity
{
    /// <summary>
    /// Apart from the logger there is no static state: every method works from its parameters, the
    /// sender panel and the login values in Global.Global, so nothing has to be set up before the
    /// first call.
    /// </summary>
    public static class EntityRelation
    {
        /// <summary>
        /// Logger for the declaring type, resolved through reflection; it is written to only from
        /// the catch blocks that close the six loop methods.
        /// </summary>
        private static readonly ILogger Log = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        //Use Case 6
        //Use Case 7
        public static void MoveProjectToEntity(ISinglePanel sender, IList<IEntityItem> dropEntities,
		                                       IEntityItem sourceEntity, IEntityItem destEntity, EntityRelationType relationType)
        {
            // Moves each dropped project from sourceEntity to destEntity. Every item is cast to
            // ProjectItem, so any other item type raises InvalidCastException, which the catch
            // below turns into the generic warning and which ends the loop. A company or contact
            // destination changes the project's participant through ProjectDB.MoveProject. Any
            // other destination moves the plain relation through MoveEntityToEntity.
            try
            {
                // changeForAll and dr carry one answer across the loop. Once the dialog reports
                // 'for all', a Yes lets every later item through without asking, and any other
                // answer ends the call at the next item that reaches the prompt.
                var changeForAll = false;
                var dr = DialogResult.Yes;

                // Counted down before each item, so the dialog gets the number of items still left
                // after the current one; three dropped projects give the prompts 2, 1 and 0.
                var entityCount = dropEntities.Count;
                foreach (var currentEntity in dropEntities)
                {
                    entityCount--;

                    // A null destination means the drop target is the sender panel's own parent
                    // entity; after the first pass destEntity is no longer null, so the lookup
                    // happens only once.
                    if (destEntity == null)
                    {
                        destEntity = sender.ParentEntity;
                    }

                    // The owner is looked up per project, and the owner's ContactId is compared
                    // with sourceEntity.SystemId to detect that the source is the system contact
                    // of the project's manager.
                    var projectUser = UserDB.UserFromUserId(((ProjectItem)currentEntity).OwnerId);
                    // Check if the project manager is the source entity and the source entity is a system contact
                    if (sourceEntity.IfSystem && sourceEntity.SystemId == projectUser.ContactId && !destEntity.IfSystem)
                    {
                        // Moving the manager's own system contact onto a non-system destination is
                        // refused for this project only; the loop goes on with the next item.
                        PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                            LanguageService.GetString(LanguageConstant.LANG_MANAGER_OF_PROJECT_CANNOT_BE_REMOVED, Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType),
	                                                  currentEntity.Name),
                            LanguageService.GetString(LanguageConstant.LANG_CANNOT_REMOVE_MANAGER), MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        continue;
                    }

                    // Ask to move a system Entity (Contact, Company)
                    if (sourceEntity.IfSystem && sourceEntity.SystemId == projectUser.ContactId)
                    {
                        // When the destination is itself a system entity, the same move is allowed
                        // after a Yes/No question. No skips only this project and leaves dr and
                        // changeForAll as they were.
                        if (PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                            LanguageService.GetString(LanguageConstant.LANG_ASK_MOVE_SYSTEM_ENTITY_FROM_ENTITY_TO_PROJECT, Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType),
	                                                  currentEntity.Name, sourceEntity.Name, destEntity.Name),
                            LanguageService.GetString(LanguageConstant.LANG_MOVE_SYSTEM_ENTITY_FROM_ENTITY_TO_PROJECT), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            continue;
                        }
                    }

                    // Only company and contact destinations turn the move into a participant
                    // change. Projects, MyDesk and every other type go to the else branch as a
                    // relation move.
                    if (destEntity.EntityType == EntityType.Company || destEntity.EntityType == EntityType.Contact)
                    {
                        var project = (ProjectItem) currentEntity;
                        var destProject = destEntity;
                        // Check if the user has insufficient rights (not the project manager nor has 'AllowEditAll' right)
                        if (project.OwnerId != Global.Global.LoginUserId && !project.AllowEditAll)
                        {
                            // A missing edit right ends the whole call, not just this item, so
                            // projects later in the list are never looked at.
                            PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT_NO_EDIT_RIGHT, Library.ClientLibrary.Entity.GetEntityName(project.EntityType), project.Name),
                                LanguageService.GetString(LanguageConstant.LANG_INSUFFICIENT_RIGHTS), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return;
                        }

                        if (destEntity.EntityType == EntityType.MyDesk)
                        {
                            PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT_TO_CONTACT, Library.ClientLibrary.Entity.GetEntityName(destEntity.EntityType),
                                                         destEntity.Name, Library.ClientLibrary.Entity.GetEntityName(EntityType.Project)),
                                LanguageService.GetString(LanguageConstant.LANG_UNSUPPORTED_ACTION), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return;
                        }

                        // Participants of the destination's entity type are fetched and compared
                        // by their Entity values. A match shows a warning and skips the save
                        // question for this project, without touching dr or changeForAll.
                        var participants = ProjectDB.FindProjectParticipants(project.Id, destProject.EntityType);
                        var alreadyExists = false;

                        foreach (var participant in participants)
                        {
                            if (!destProject.Entity.Equals(participant.Entity))
                            {
                                continue;
                            }

                            PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                LanguageService.GetString(LanguageConstant.LANG_PARTICIPANT_ALREADY_PARTICIPATES, destProject.Name, project.ProjectName),
                                LanguageService.GetString(LanguageConstant.LANG_IS_ALREADY_PARTICIPANT), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            alreadyExists = true;
                            break;
                        }

                        if (!alreadyExists)
                        {
                            // With 'for all' already given, a non-Yes answer stops here for every
                            // remaining item; projects moved before this point keep their new
                            // participant.
                            if (changeForAll && dr != DialogResult.Yes)
                            {
                                return;
                            }

                            if (!changeForAll)
                            {
                                // The dialog gets the remaining count and can set changeForAll
                                // through the ref parameter. The answer kept in dr then decides
                                // every later item without a new prompt.
                                dr = FrmMessageBox.Show(Global.Global.FrmMain,
                                    LanguageService.GetString(LanguageConstant.LANG_ASK_SAVE_PROJECT_PARTICIPANT, Library.ClientLibrary.Entity.GetEntityName(destProject.EntityType),
	                                                          destProject.Name, Library.ClientLibrary.Entity.GetEntityName(project.EntityType), project.Name),
                                    LanguageService.GetString(LanguageConstant.LANG_SAVE_PROJECT_PARTICIPANT), MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question, entityCount, ref changeForAll);
                            }

                            if (dr == DialogResult.Yes)
                            {
                                // The notify-email flag is read from ProjectDB for every move, not
                                // once for the whole loop.
                                ProjectDB.MoveProject(project, sourceEntity, destProject, ProjectDB.GetSendNotifyEmail());
                                // For Link moves, the relation from the source to the project is
                                // deleted after the move, with the source as left side and the
                                // project as right side. For other relation types that relation
                                // stays in place.
                                if (relationType == EntityRelationType.Link)
                                {
                                    var oldRelation = new EntityRelationItem(sourceEntity.EntityType, sourceEntity.Id, currentEntity.EntityType, currentEntity.Id,
	                                                                         relationType);
                                    EntityRelationDB.DeleteRemove(null, oldRelation);
                                }
                            }
                        }
                    }
                    else
                    {
                        // dr and changeForAll are passed by reference, so a 'for all' answer given
                        // inside MoveEntityToEntity also decides later projects in this loop.
                        MoveEntityToEntity(sender, destEntity, currentEntity, sourceEntity, relationType, ref changeForAll,
	                                       ref dr, entityCount);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop at the failing item, is logged with its stack, and
                // is shown with the same generic text as the other entry points.
                Log.LogError(ex, "Failed to move project");
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT), LanguageService.GetString(LanguageConstant.LANG_ENTITY_MOVING), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        //Use Case 6
        //Use Case 7
        public static void MoveEntity(ISinglePanel sender, IList<IEntityItem> dropEntities,
		                              IEntityItem sourceEntity, IEntityItem destEntity, EntityRelationType relationType)
        {
            // Splits a move of dropped items by destination. A project destination hands the whole
            // list to MoveEntityToProject, which has its own answer state and ignores
            // relationType. Any other destination moves each item's relation through
            // MoveEntityToEntity.
            try
            {
                var changeForAll = false;
                var dr = DialogResult.Yes;

                var entityCount = dropEntities.Count;
                // Resolved once before the loop; a null destEntity means the sender panel's parent
                // entity.
                var destEntityHere = destEntity ?? sender.ParentEntity;

                if (destEntityHere.EntityType == EntityType.Project)
                {
                    MoveEntityToProject(sender, dropEntities, sourceEntity, destEntityHere);
                }
                else
                {
                    // System entities dropped on a MyDesk are collected instead of moved, and
                    // reported in a single message after the loop, however many there are.
                    var systemEntities = new List<IEntityItem>();
                    foreach (var currentEntity in dropEntities)
                    {
                        // Counted down before the skip test, so collected system entities also
                        // lower the remaining count shown in later prompts.
                        entityCount--;
                        if (destEntityHere.EntityType == EntityType.MyDesk && currentEntity.IfSystem)
                        {
                            systemEntities.Add(currentEntity);
                            continue;
                        }
                        
                        // changeForAll and dr live in this method and are updated by reference, so
                        // the first 'for all' answer given for any item holds for the rest of the
                        // list.
                        MoveEntityToEntity(sender, destEntityHere, currentEntity, sourceEntity, relationType, ref changeForAll,
	                                       ref dr, entityCount);
                    }

                    if (systemEntities.Count > 0)
                    {
                        // relationType picks the wording: Link gives the 'not moved' text,
                        // CreatedFor the 'not added' text, and any other type shows no message at
                        // all.
                        ShowSystemEntityMessage(relationType, systemEntities);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex, "Failed to move entity");
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT), LanguageService.GetString(LanguageConstant.LANG_ENTITY_MOVING), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        //Use Case 5
        private static void MoveEntityToProject(ISinglePanel sender, IList<IEntityItem> dropEntities,
		                                        IEntityItem sourceEntity, IEntityItem destEntityHere)
        {
            // Adds each dropped item to the destination project as a participant taken over from
            // sourceEntity through MoveParticipantFromEntity. It keeps its own changeForAll and
            // dr, so an answer given here never reaches the caller.
            try
            {
                var changeForAll = false;
                var dr = DialogResult.Yes;

                // Falls back to the sender panel's parent when no destination is given.
                if (destEntityHere == null)
                {
                    destEntityHere = sender.ParentEntity;
                }

                var entityCount = dropEntities.Count;

                foreach (var currentEntity in dropEntities)
                {
                    entityCount--;

                    // Companies and contacts must pass IfOwnEntity before they can be moved; other
                    // item types skip this test. A failing item gets a warning and the loop goes
                    // on with the next one.
                    if (currentEntity.EntityType == EntityType.Company || currentEntity.EntityType == EntityType.Contact)
                    {
                        if (!EntityRelationDB.IfOwnEntity(currentEntity.EntityType, currentEntity.Id))
                        {
                            PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                               LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT_NO_EDIT_RIGHT,
                                                                         Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType), currentEntity.Name),
                                               LanguageService.GetString(LanguageConstant.LANG_INSUFFICIENT_RIGHTS), MessageBoxButtons.OK,
                                               MessageBoxIcon.Warning);
                            continue;
                        }
                    }

                    // The destination is cast to ProjectItem on every pass; MoveEntity calls this
                    // method only for a Project destination.
                    var destProject = (ProjectItem)destEntityHere;
                    var entityToAdd = currentEntity;

                    // Check if the user has insufficient rights (not the project manager nor has 'AllowEditAll' right)
                    if (destProject.OwnerId != Global.Global.LoginUserId && !destProject.AllowEditAll)
                    {
                        // The rights test depends only on the project, so the first item that gets
                        // past the ownership test ends the whole call when the login user is
                        // neither owner nor allowed AllowEditAll.
                        PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                           LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT_NO_EDIT_RIGHT,
                                                                     Library.ClientLibrary.Entity.GetEntityName(destProject.EntityType), destProject.Name),
                                           LanguageService.GetString(LanguageConstant.LANG_INSUFFICIENT_RIGHTS), MessageBoxButtons.OK,
                                           MessageBoxIcon.Warning);
                        return;
                    }

                    // Only participants of the item's own entity type are compared, by their
                    // Entity values; a match warns and skips this item.
                    var participants = ProjectDB.FindProjectParticipants(destProject.Id, entityToAdd.EntityType);
                    var alreadyExists = false;

                    foreach (var participant in participants)
                    {
                        if (!entityToAdd.Entity.Equals(participant.Entity))
                        {
                            continue;
                        }

                        PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                           LanguageService.GetString(LanguageConstant.LANG_PARTICIPANT_ALREADY_PARTICIPATES, entityToAdd.Name, destProject.ProjectName),
                                           LanguageService.GetString(LanguageConstant.LANG_IS_ALREADY_PARTICIPANT), MessageBoxButtons.OK,
                                           MessageBoxIcon.Warning);
                        alreadyExists = true;
                        break;
                    }

                    if (!alreadyExists)
                    {
                        // Same rule as in the other loops: after 'for all', any answer but Yes
                        // stops here for every remaining item.
                        if (changeForAll && dr != DialogResult.Yes)
                        {
                            return;
                        }

                        if (!changeForAll)
                        {
                            // The prompt names the item first and the project second, and receives
                            // the remaining count for its 'for all' handling.
                            dr = FrmMessageBox.Show(Global.Global.FrmMain,
                                                    LanguageService.GetString(LanguageConstant.LANG_ASK_SAVE_PROJECT_PARTICIPANT, Library.ClientLibrary.Entity.GetEntityName(entityToAdd.EntityType),
                                                                              entityToAdd.Name, Library.ClientLibrary.Entity.GetEntityName(destProject.EntityType), destProject.Name),
                                                    LanguageService.GetString(LanguageConstant.LANG_SAVE_PROJECT_PARTICIPANT), MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question, entityCount, ref changeForAll);
                        }

                        if (dr == DialogResult.Yes)
                        {
                            // The data layer gets the panel, the project, the item, its former
                            // holder sourceEntity and the notify-email flag as read at this
                            // moment.
                            ProjectDB.MoveParticipantFromEntity(sender, destProject, entityToAdd, sourceEntity,
	                                                            ProjectDB.GetSendNotifyEmail());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex, "Failed to move entity");
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT), LanguageService.GetString(LanguageConstant.LANG_ENTITY_MOVING), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        //Use Case 6
        public static void MoveEntityFromProject(ISinglePanel sender, IList<IEntityItem> dropEntities,
		                                         IEntityItem sourceEntity, IEntityItem destEntity, EntityRelationType relationType)
        {
            // Moves items out of the source project, which is cast to ProjectItem in both
            // branches, so a non-project source fails and reaches the catch. A project destination
            // makes each item a participant of that project through MoveProjectParticipant. Any
            // other destination makes the item a partner of that entity through
            // MoveParticipantFromProject.
            try
            {
                var changeForAll = false;
                var dr = DialogResult.Yes;

                var entityCount = dropEntities.Count;
                // A null destEntity means the sender panel's parent entity, resolved once before
                // the loop.
                var destEntityHere = destEntity ?? sender.ParentEntity;

                foreach (var currentEntity in dropEntities)
                {
                    entityCount--;
                    // Chosen per item but dependent only on the destination, so every item in one
                    // call takes the same branch.
                    if (destEntityHere.EntityType == EntityType.Project)
                    {
                        ProjectItem project = (ProjectItem) destEntityHere;
                        ProjectItem sourceProject = (ProjectItem) sourceEntity;
                        var destEntityParticipant = currentEntity;

                        // The owner of the source project decides which system contact may not
                        // leave it.
                        var projectUser = UserDB.UserFromUserId(sourceProject.OwnerId);

                        if (destEntityParticipant.IfSystem && destEntityParticipant.SystemId == projectUser.ContactId)
                        {
                            // Trying to move the owner's system contact to another project ends
                            // the whole call, not just this item.
                            PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                LanguageService.GetString(LanguageConstant.LANG_CANT_INSERT_INTO_MY_DESK, Library.ClientLibrary.Entity.GetEntityName(project.EntityType),
                                                         sourceProject.Name),
                                LanguageService.GetString(LanguageConstant.LANG_INSERT_MY_DESK), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return;
                        }

                        // MorePersons returns true, after showing its own warning, when the item
                        // already participates in the destination project; only when it returns
                        // false is the user asked.
                        if (!MorePersons(project, destEntityParticipant))
                        {
                            if (changeForAll && dr != DialogResult.Yes)
                            {
                                return;
                            }

                            if (!changeForAll)
                            {
                                dr = FrmMessageBox.Show(Global.Global.FrmMain,
                                    LanguageService.GetString(LanguageConstant.LANG_ASK_SAVE_PROJECT_PARTICIPANT, Library.ClientLibrary.Entity.GetEntityName(destEntityParticipant.EntityType),
                                                             destEntityParticipant.Name, Library.ClientLibrary.Entity.GetEntityName(project.EntityType), project.Name),
                                    LanguageService.GetString(LanguageConstant.LANG_SAVE_PROJECT_PARTICIPANT), MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question, entityCount, ref changeForAll);
                            }

                            if (dr == DialogResult.Yes)
                            {
	                            ProjectDB.MoveProjectParticipant(sourceProject, project, destEntityParticipant,
		                                                             ProjectDB.GetSendNotifyEmail());
                            }
                        }
                    }
                    else
                    {
                        // The Link from the destination to the item that would result, built to
                        // detect an existing relation; the move itself is done by
                        // MoveParticipantFromProject.
                        var relation = new EntityRelationItem(destEntityHere.EntityType, destEntityHere.Id,
                            currentEntity.EntityType, currentEntity.Id, EntityRelationType.Link);
                        var sourceProject = (ProjectItem) sourceEntity;

                        // Needs owner rights or AllowEditAll on the source project; without them
                        // the whole call ends at the first item.
                        if (sourceProject.OwnerId != Global.Global.LoginUserId && !sourceProject.AllowEditAll)
                        {
                            PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT_NO_EDIT_RIGHT, Library.ClientLibrary.Entity.GetEntityName(sourceProject.EntityType),
	                                                         sourceProject.Name),
                                LanguageService.GetString(LanguageConstant.LANG_INSUFFICIENT_RIGHTS), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return;
                        }

                        // The login user's own system contact is skipped with a warning; unlike
                        // the owner test in the project branch, the loop goes on here.
                        if (currentEntity.IfSystem && currentEntity.SystemId == Global.Global.LoginContactId)
                        {
                            PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                LanguageService.GetString(LanguageConstant.LANG_CANT_INSERT_INTO_MY_DESK, Library.ClientLibrary.Entity.GetEntityName(sourceEntity.EntityType),
	                                                         sourceEntity.Name),
                                LanguageService.GetString(LanguageConstant.LANG_INSERT_MY_DESK), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            continue;
                        }

                        // An existing relation between destination and item skips only this item,
                        // and dr and changeForAll stay as they were.
                        if (EntityRelationDB.Contains(relation))
                        {
                            PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_ENTITY_ALREADY_EXISTS,
                                                                        Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType, true, true), currentEntity.Name,
                                                                        Library.ClientLibrary.Entity.GetEntityName(destEntityHere.EntityType), destEntityHere.Name),
                                LanguageService.GetString(LanguageConstant.LANG_IS_ALREADY_ENTITY_RELATION), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            continue;
                        }

                        // After 'for all', any answer other than Yes stops the whole call here.
                        if (changeForAll && dr != DialogResult.Yes)
                        {
                            return;
                        }

                        if (!changeForAll)
                        {
                            dr = FrmMessageBox.Show(Global.Global.FrmMain,
                                LanguageService.GetString(LanguageConstant.LANG_ASK_SAVE_PROJECT_PARTICIPANT, Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType),
	                                                         currentEntity.Name, Library.ClientLibrary.Entity.GetEntityName(destEntityHere.EntityType), destEntityHere.Name),
                                LanguageService.GetString(LanguageConstant.LANG_SAVE_PROJECT_PARTICIPANT), MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question, entityCount, ref changeForAll);
                        }

                        if (dr == DialogResult.Yes)
                        {
	                        // The data layer gets the panel, the source project, the item, the new
	                        // holder and the notify-email flag.
	                        ProjectDB.MoveParticipantFromProject(sender, sourceProject, currentEntity, destEntityHere,
		                                                             ProjectDB.GetSendNotifyEmail());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex, "Failed to move entity from project");
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT), LanguageService.GetString(LanguageConstant.LANG_ENTITY_MOVING), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Returns true when the entity equals one of the project's participants of the same entity
        /// type, showing a warning first; it returns false when none match or the participant list
        /// is empty. The loop breaks at the first match, so at most one warning is shown.
        /// </summary>
        private static bool MorePersons(ProjectItem project, IEntityItem entity)
        {
            var participants = ProjectDB.FindProjectParticipants(project.Id, entity.EntityType);
            var alreadyExists = false;

            foreach (var participant in participants)
            {
                if (!entity.Entity.Equals(participant.Entity))
                {
                    continue;
                }

                PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                    LanguageService.GetString(LanguageConstant.LANG_PARTICIPANT_ALREADY_PARTICIPATES, entity.Name, project.ProjectName),
                    LanguageService.GetString(LanguageConstant.LANG_IS_ALREADY_PARTICIPANT), MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                alreadyExists = true;
                break;
            }

            return alreadyExists;
        }

        //Use Case 1
        public static void AddMemberToProject(object sender, ProjectItem projectItem,
		                                      IEntityItem[] dropEntities)
        {
            // Adds the dropped items to projectItem as CreatedFor participants. Each item is
            // inserted and its related entities spread at once, unless the user answers Yes with
            // 'for all'; from that item on, everything is queued and inserted together by
            // AddProjectParticipantsWorker after the loop.
            try
            {
                var changeForAll = false;
                // Starts as Yes so that a single dropped item, which is never asked about, is
                // inserted straight away.
                var dr = DialogResult.Yes;
                // Set once the user gives Yes for all; from then on items are queued in
                // manyEntitiesToShow instead of being inserted one by one.
                var showMessageAgain = false;

                var entityCount = dropEntities.Length;
                // Fixed to CreatedFor: it is the type of the relation passed to
                // UpdateRelatedEntities and picks the 'not added' wording for system entities.
                var relationType = EntityRelationType.CreatedFor;

                var systemEntities = new List<IEntityItem>();
                var manyEntitiesToShow = new List<IEntityItem>();

                foreach (var currentEntity in dropEntities)
                {
                    entityCount--;

                    // System entities are never added as participants; they are named together in
                    // one warning after the loop.
                    if (currentEntity.IfSystem)
                    {
                        systemEntities.Add(currentEntity);
                        continue;
                    }

                    // Tested per item but dependent only on the project, so the first non-system
                    // item decides. A failure also drops the pending system-entity message,
                    // because the method returns before reaching it.
                    if (projectItem.OwnerId != Global.Global.LoginUserId && !projectItem.AllowEditAll)
                    {
                        PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                            LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT_NO_EDIT_RIGHT, Library.ClientLibrary.Entity.GetEntityName(projectItem.EntityType),
	                                                     projectItem.Name),
                            LanguageService.GetString(LanguageConstant.LANG_INSUFFICIENT_RIGHTS), MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }

                    // Participants of the item's entity type are compared by their Entity values;
                    // a match warns and skips only this item.
                    var participants = ProjectDB.FindProjectParticipants(projectItem.Id, currentEntity.EntityType);
                    var alreadyExists = false;

                    foreach (var participant in participants)
                    {
                        if (!currentEntity.Entity.Equals(participant.Entity))
                        {
                            continue;
                        }

                        PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                            LanguageService.GetString(LanguageConstant.LANG_PARTICIPANT_ALREADY_PARTICIPATES, currentEntity.Name, projectItem.ProjectName),
                            LanguageService.GetString(LanguageConstant.LANG_IS_ALREADY_PARTICIPANT), MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        alreadyExists = true;
                        break;
                    }

                    if (alreadyExists)
                    {
                        continue;
                    }

                    if (changeForAll && dr != DialogResult.Yes)
                    {
                        return;
                    }

                    // A question is asked only when more than one item was dropped and no 'for
                    // all' answer exists yet.
                    if (dropEntities.Length > 1 && !changeForAll)
                    {
                        dr = FrmMessageBox.Show(Global.Global.FrmMain,
                            LanguageService.GetString(LanguageConstant.LANG_ASK_SAVE_PROJECT_PARTICIPANT, Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType),
	                                                     currentEntity.Name, Library.ClientLibrary.Entity.GetEntityName(projectItem.EntityType), projectItem.Name),
                            LanguageService.GetString(LanguageConstant.LANG_SAVE_PROJECT_PARTICIPANT), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question, entityCount, ref changeForAll);

                        // A No without 'for all' skips only this item, and the next item is asked
                        // again.
                        if (dr != DialogResult.Yes)
                        {
                            continue;
                        }

                        // Yes with 'for all' switches the method into queuing mode for this item
                        // and all later ones.
                        if (changeForAll)
                        {
                            showMessageAgain = true;
                        }
                    }

                    // Example with four items A to D: Yes for A inserts A below; Yes with 'for
                    // all' on B sets showMessageAgain, so B, C and D are queued without further
                    // prompts and handed to the worker after the loop.
                    if (changeForAll && dr == DialogResult.Yes && showMessageAgain)
                    {
                        manyEntitiesToShow.Add(currentEntity);
                        continue;
                    }
                    if (showMessageAgain)
                    {
                        continue;
                    }

                    // The participant is inserted first; the relation built next is not saved here
                    // but only handed to UpdateRelatedEntities to spread links to related
                    // contacts, companies and desks.
                    ProjectDB.InsertProjectParticipant(projectItem, currentEntity, ProjectDB.GetSendNotifyEmail());

                    var participantRelation = new EntityRelationItem(EntityType.Project, projectItem.Id,
                        currentEntity.EntityType, currentEntity.Id, relationType);

                    UpdateRelatedEntities(sender, participantRelation);
                }

                if (manyEntitiesToShow.Count > 0 && showMessageAgain)
                {
                    // Runs only after a Yes for all; the queued items get no UpdateRelatedEntities
                    // call from this method, unlike items inserted inside the loop.
                    new AddProjectParticipantsWorker().Run(
                        new ProjectParticipantsArgs(projectItem,
	                        manyEntitiesToShow.ToArray(), ProjectDB.GetSendNotifyEmail()),
                        true, false, Global.Global.FrmMain);
                }

                if (systemEntities.Count > 0)
                {
                    // CreatedFor selects the 'not added' texts, which also name the project entity
                    // type.
                    ShowSystemEntityMessage(relationType, systemEntities);
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex, "Failed to move entity");
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT), LanguageService.GetString(LanguageConstant.LANG_ENTITY_MOVING), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        //Use Case 2
        public static void InsertEntityLinks(ISinglePanel sender,
		                                     IList<IEntityItem> dropEntities, IEntityItem destEntity)
        {
            // Creates new relations from the destination to each dropped item without removing any
            // existing one. Pairs where one side is a project and neither side is MyDesk become
            // project participants; all other pairs become plain relations through
            // EntityRelationDB.Insert. Items handled one at a time are followed by
            // UpdateRelatedEntities, while items queued under 'for all' are handed to a worker
            // after the loop.
            try
            {
                var changeForAll = false;
                var dr = DialogResult.Yes;
                // Becomes true when the existing-relation notice reports 'don't show again'
                // through its ref parameter; that notice then stays silent for the rest of the
                // loop.
                var showRelationsMsg = false;

                var entityCount = dropEntities.Count;

                // Set once the user has picked a type in FrmChooseRelationType, so that choice is
                // reused for every later item instead of asking again.
                var createOnlyForSource = false;
                // Holds the relation type of the latest item; after the loop this value goes to
                // the relations worker and to the system-entity message.
                var relationType = default(EntityRelationType);
                // Set when Yes for all is given; it switches the remaining items from immediate
                // inserts to the batch lists.
                var showProjectParticipantsMsg = false;

                var showOnlyInProjects = new List<IEntityItem>();
                var showOnlyInEntities = new List<IEntityItem>();
                var systemEntities = new List<IEntityItem>();

                for (int i = 0; i < dropEntities.Count; i++)
                {
                    var currentEntity = dropEntities[i];

                    entityCount--;

                    IEntityItem destEntityHere;

                    // Without an explicit destination both the target and the relation type come
                    // from the sender panel, read again for every item.
                    if (destEntity == null)
                    {
                        destEntityHere = sender.ParentEntity;
                        relationType = sender.ParentRelation;
                    }
                    else
                    {
                        destEntityHere = destEntity;
                        if (!createOnlyForSource)
                        {
                            // Relation types the panel allows for this item's entity type: a
                            // single entry is used directly, and several make the user choose.
                            // Cancel ends the whole call, so no batch worker runs and the
                            // system-entity message is not shown.
                            var relations = sender.ChildPanelRelations[currentEntity.EntityType];
                            if (relations.Count == 1)
                            {
                                relationType = relations[0];
                            }
                            else
                            {
                                using (var dialog = new FrmChooseRelationType(relations))
                                {
                                    if (dialog.ShowDialog(Global.Global.FrmMain) == DialogResult.Cancel)
                                    {
                                        return;
                                    }

                                    relationType = dialog.RelationType;
                                }

                                // Set only after a real choice; with a single allowed type the
                                // lookup is repeated for each item, so items of different types
                                // can use different relation types.
                                createOnlyForSource = true;
                            }
                        }
                    }

                    //Check if user is owner, otherwise user is returned a message and can not add a project
                    if (destEntityHere.EntityType == EntityType.Project || currentEntity.EntityType == EntityType.Project)
                    {
                        // Only project pairs without a MyDesk side take the participant path; a
                        // project paired with MyDesk falls through to the plain relation code
                        // below.
                        if (destEntityHere.EntityType != EntityType.MyDesk &&
	                        currentEntity.EntityType != EntityType.MyDesk)
                        {
                            // A system entity is never made a participant, whichever side the
                            // project is on; it is collected for the final message.
                            if ((destEntityHere.EntityType == EntityType.Project && currentEntity.IfSystem) ||
                                (currentEntity.EntityType == EntityType.Project &&
                                 destEntityHere.IfSystem))
                            {
                                systemEntities.Add(currentEntity);
                                continue;
                            }

                            // The project side becomes the project and the other side the
                            // participant; when both are projects, the destination counts as the
                            // project.
                            var project = destEntityHere.EntityType == EntityType.Project
                                ? (ProjectItem) destEntityHere
                                : (ProjectItem) currentEntity;
                            var insertedEntity = destEntityHere.EntityType == EntityType.Project
                                ? currentEntity
                                : destEntityHere;

                            // Check if the user has insufficient rights (not the project manager nor has 'AllowEditAll' right)
                            if (project.OwnerId != Global.Global.LoginUserId && !project.AllowEditAll)
                            {
                                PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                                   LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT_NO_EDIT_RIGHT,
                                                                             Library.ClientLibrary.Entity.GetEntityName(project.EntityType), project.Name),
                                                   LanguageService.GetString(LanguageConstant.LANG_INSUFFICIENT_RIGHTS), MessageBoxButtons.OK,
                                                   MessageBoxIcon.Warning);
                                return;
                            }

                            var participants = ProjectDB.FindProjectParticipants(project.Id,
                                insertedEntity.EntityType);

                            var alreadyExists = false;

                            foreach (var participant in participants)
                            {
                                if (!insertedEntity.Entity.Equals(participant.Entity))
                                {
                                    continue;
                                }

                                PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                                    LanguageService.GetString(LanguageConstant.LANG_PARTICIPANT_ALREADY_PARTICIPATES, insertedEntity.Name, project.ProjectName),
                                    LanguageService.GetString(LanguageConstant.LANG_IS_ALREADY_PARTICIPANT), MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                                alreadyExists = true;
                                break;
                            }

                            if (alreadyExists)
                            {
                                continue;
                            }

                            // After 'for all', any answer other than Yes stops the whole call
                            // here.
                            if (changeForAll && dr != DialogResult.Yes)
                            {
                                return;
                            }

                            if (!changeForAll)
                            {
                                dr = FrmMessageBox.Show(Global.Global.FrmMain,
                                    LanguageService.GetString(LanguageConstant.LANG_ASK_SAVE_PROJECT_PARTICIPANT, Library.ClientLibrary.Entity.GetEntityName(insertedEntity.EntityType),
	                                                              insertedEntity.Name, Library.ClientLibrary.Entity.GetEntityName(project.EntityType), project.Name),
                                    LanguageService.GetString(LanguageConstant.LANG_SAVE_PROJECT_PARTICIPANT), MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question, entityCount, ref changeForAll);

                                // A No without 'for all' skips only this pair, and the next item
                                // is asked again.
                                if (dr != DialogResult.Yes)
                                {
                                    continue;
                                }

                                if (changeForAll)
                                {
                                    // Queuing applies only when the destination is the project;
                                    // when the dropped item is the project, the flag stays false
                                    // and later pairs are still inserted one at a time without a
                                    // prompt.
                                    showProjectParticipantsMsg = destEntityHere.EntityType == EntityType.Project;
                                }
                            }

                            // The item on which 'for all' was answered is queued as well, so the
                            // worker inserts it instead of this loop.
                            if (changeForAll && dr == DialogResult.Yes && showProjectParticipantsMsg && destEntityHere.EntityType == EntityType.Project)
                            {
                                showOnlyInProjects.Add(currentEntity);
                                continue;
                            }

                            if (showProjectParticipantsMsg && destEntityHere.EntityType == EntityType.Project)
                            {
                                continue;
                            }

                            // The participant row comes from InsertProjectParticipant, while the
                            // relation built next, with this item's relation type, is only passed
                            // to UpdateRelatedEntities.
                            ProjectDB.InsertProjectParticipant(project, insertedEntity,
	                                                               ProjectDB.GetSendNotifyEmail());
                            var participantRelation = new EntityRelationItem(EntityType.Project, project.Id,
                                                                     insertedEntity.EntityType, insertedEntity.Id,
                                                                     relationType);
                            UpdateRelatedEntities(sender, participantRelation);

                            // Keeps participant pairs out of the plain-relation code below.
                            continue;
                        }
                    }

                    // System entities dropped on a MyDesk are collected for the final message
                    // instead of being linked.
                    if (destEntityHere.EntityType == EntityType.MyDesk && currentEntity.IfSystem)
                    {
                        systemEntities.Add(currentEntity);
                        continue;
                    }

                    var relation = new EntityRelationItem(destEntityHere.EntityType, destEntityHere.Id,
                        currentEntity.EntityType, currentEntity.Id, relationType);

                    // An existing identical relation skips the item; the notice is shown until
                    // 'don't show again' has been reported.
                    if (EntityRelationDB.Contains(relation))
                    {
                        if (!showRelationsMsg)
                        {
                            FrmMessageBox.Show(
                                LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_ENTITY_ALREADY_EXISTS, Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType, true, true),
	                                currentEntity.Name, Library.ClientLibrary.Entity.GetEntityName(destEntityHere.EntityType), destEntityHere.Name),
                                LanguageService.GetString(LanguageConstant.LANG_IS_ALREADY_ENTITY_RELATION),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error,
                                LanguageService.GetString(LanguageConstant.LANG_DONT_SHOW_AGAIN), ref showRelationsMsg);
                        }

                        continue;
                    }

                    // After 'for all', any answer other than Yes stops the whole call here.
                    if (changeForAll && dr != DialogResult.Yes)
                    {
                        return;
                    }

                    if (!changeForAll)
                    {
                        dr = FrmMessageBox.Show(Global.Global.FrmMain,
                            LanguageService.GetString(LanguageConstant.LANG_ASK_SAVE_PROJECT_PARTICIPANT, Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType),
	                                                      currentEntity.Name, Library.ClientLibrary.Entity.GetEntityName(destEntityHere.EntityType), destEntityHere.Name),
                            LanguageService.GetString(LanguageConstant.LANG_SAVE_PROJECT_PARTICIPANT), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question, entityCount, ref changeForAll);

                        // Yes with 'for all' on a plain relation also sets
                        // showProjectParticipantsMsg, which the code after the loop uses to start
                        // a batch.
                        if (changeForAll && dr == DialogResult.Yes)
                        {
                            showProjectParticipantsMsg = true;
                        }
                    }

                    // Every item reaching this point after Yes for all is queued, including the
                    // one on which the answer was given.
                    if (changeForAll && dr == DialogResult.Yes)
                    {
                        showOnlyInEntities.Add(currentEntity);
                    }

                    // Skips both No answers and queued items, so only items confirmed one at a
                    // time are inserted here.
                    if (dr != DialogResult.Yes || showProjectParticipantsMsg)
                    {
                        continue;
                    }

                    // The relation is stored first and then spread by UpdateRelatedEntities
                    // according to the linking settings.
                    EntityRelationDB.Insert(sender, relation);
                    UpdateRelatedEntities(sender, relation);
                }

                // At most one batch runs: queued project participants come first, and queued
                // relations are handled only when no project items were queued.
                if (showOnlyInProjects.Count > 0 && showProjectParticipantsMsg)
                {
                    // Cast to ProjectItem, matching the project-destination case in which items
                    // are queued in showOnlyInProjects.
                    var projectItem = destEntity ?? sender.ParentEntity;

                    new AddProjectParticipantsWorker().Run(new ProjectParticipantsArgs((ProjectItem) projectItem,
	                                                                                       showOnlyInProjects.ToArray(), ProjectDB.GetSendNotifyEmail()),
                        true, false, Global.Global.FrmMain);
                }
                else if (showOnlyInEntities.Count > 0 && showProjectParticipantsMsg)
                {
                    var destEntityHere = destEntity ?? sender.ParentEntity;

                    // Every queued relation is inserted with the relation type of the last item
                    // handled in the loop.
                    new InsertEntityRelationsWorker().Run(
                        new EntityRelationArgs(destEntityHere, showOnlyInEntities.ToArray(), relationType),
                        true, false, Global.Global.FrmMain);
                }

                // Shown after any batch has been started, with wording chosen by the last
                // relationType.
                if (systemEntities.Count > 0)
                {
                    ShowSystemEntityMessage(relationType, systemEntities);
                }
            }
            catch (Exception ex)
            {
                // The same generic text as the other entry points is shown for any failure,
                // including a cancelled cast or a missing panel relation.
                Log.LogError(ex, "Failed to move entity");
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_PROJECT), LanguageService.GetString(LanguageConstant.LANG_ENTITY_MOVING), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Spreads a newly stored relation to the entities reachable from it, reading six
        /// administration linking settings. Handled left/right pairs are MyDesk–Contact,
        /// MyDesk–Company, Project–Contact, Project–Company and MyDesk–Project; any other pair, and
        /// a null relation, change nothing. Each insert here and in the helpers comes after a
        /// Contains check, and system contacts and companies are skipped, so a second call for the
        /// same relation adds nothing already present.
        /// </summary>
        public static void UpdateRelatedEntities(object sender, EntityRelationItem relation)
        {
            if (relation == null)
            {
                return;
            }

            // The settings are read on every call, so a changed setting takes effect with the next
            // relation.
            var linkingSettings = Administration.LinkingSettings;
            var shareBtwnCC = linkingSettings[Linking.AllowShareContactsCompanies].IsAllowed;
            var shareBtwnCCperson = linkingSettings[Linking.AllowShareCompanysContacts].IsAllowed;
            var shareBtwnPCC = linkingSettings[Linking.AllowShareContactsCompaniesProject].IsAllowed;
            var shareBtwnPCCperson =
                linkingSettings[Linking.AllowShareCompanysContactsProject].IsAllowed;
            var shareBtwnPC = linkingSettings[Linking.AllowShareProjectContacts].IsAllowed;
            var shareBtwnPP = linkingSettings[Linking.AllowShareProjectCompanies].IsAllowed;

            //relation from MyDesk -> Contact => companies of the contact
            if (relation.RightType == EntityType.Contact && relation.LeftType == EntityType.MyDesk)
            {
                // MyDesk to Contact: with AllowShareContactsCompanies on, the contact's Link
                // companies are linked to the same desk.
                if (shareBtwnCC)
                {
                    var leftId = relation.LeftId;
                    var rightId = relation.RightId;
                    InsertContactCompaniesToDesk(sender, rightId, leftId);
                }
            }
            //relation from MyDesk -> Company => contacts of the company
            else if (relation.RightType == EntityType.Company && relation.LeftType == EntityType.MyDesk)
            {
                // MyDesk to Company: with AllowShareCompanysContacts on, the company's Link
                // contacts are linked to the same desk.
                if (shareBtwnCCperson)
                {
                    var leftId = relation.LeftId;
                    var rightId = relation.RightId;
                    InsertCompanyContactsToDesk(sender, rightId, leftId);
                }
            }
            //relation from Project -> Contact => companies of the contact
            else if (relation.RightType == EntityType.Contact && relation.LeftType == EntityType.Project)
            {
                // Project to Contact: the contact's companies may become participants, and the
                // contact and those companies may reach every desk linked to the project.
                var leftId = relation.LeftId;
                var rightId = relation.RightId;

                // Collects only the companies made participants in this call; companies that were
                // already participants are not passed on to the desks.
                var cCompIds = new List<Guid>();

                if (shareBtwnPCC)
                {
                    // With AllowShareContactsCompaniesProject on, companies linked to the contact
                    // by Link become CreatedFor participants of the project.
                    var comp = EntityRelationDB.ListAllIds(EntityType.Contact, rightId,
                        EntityType.Company, EntityRelationType.Link);
                    if (comp != null)
                    {
                        foreach (var c in comp)
                        {
                            if (CompanyDB.CompanyFromCompanyId(c).IfSystem)
                            {
                                continue;
                            }

                            var participant = new EntityRelationItem(EntityType.Project, leftId, EntityType.Company,
                                c, EntityRelationType.CreatedFor);
                            if (EntityRelationDB.Contains(participant))
                            {
                                continue;
                            }

                            cCompIds.Add(c);
                            EntityRelationDB.Insert(sender, participant);
                        }
                    }
                }

                // With AllowShareProjectContacts on, the contact itself is linked to every desk
                // linked to the project.
                if (shareBtwnPC)
                {
                    InsertProjectContactToDesks(sender, leftId, rightId);
                }

                // With AllowShareProjectCompanies on, only the companies added above reach the
                // desks; with AllowShareContactsCompaniesProject off the list is empty and no
                // company is linked.
                if (shareBtwnPP)
                {
                    InsertProjectCompaniesToDesks(sender, leftId, cCompIds);
                }
            }
            //relation from Project -> Company => contacts of the company
            else if (relation.RightType == EntityType.Company && relation.LeftType == EntityType.Project)
            {
                // Project to Company: the same steps as the contact case with the two types
                // swapped.
                var leftId = relation.LeftId;
                var rightId = relation.RightId;

                var cIds = new List<Guid>();
                // With AllowShareCompanysContactsProject on, contacts linked to the company by
                // Link become CreatedFor participants of the project.
                if (shareBtwnPCCperson)
                {
                    var contact = EntityRelationDB.ListAllIds(EntityType.Company, rightId,
                        EntityType.Contact, EntityRelationType.Link);

                    if (contact != null)
                    {
                        foreach (var c in contact)
                        {
                            if (ContactDB.ContactFromContactId(c).IfSystem)
                            {
                                continue;
                            }

                            var participant = new EntityRelationItem(EntityType.Project, leftId, 
                                EntityType.Contact,
                                c, EntityRelationType.CreatedFor);
                            if (EntityRelationDB.Contains(participant))
                            {
                                continue;
                            }

                            cIds.Add(c);
                            EntityRelationDB.Insert(sender, participant);
                        }
                    }
                }

                // With AllowShareProjectCompanies on, the company itself is linked to every desk
                // linked to the project.
                if (shareBtwnPP)
                {
                    InsertProjectCompanyToDesks(sender, leftId, rightId);
                }

                // Only contacts added as participants above reach the desks; the list is empty
                // when AllowShareCompanysContactsProject is off.
                if (shareBtwnPC)
                {
                    InsertProjectContactsToDesks(sender, leftId, cIds);
                }
            }
            //relation from MyDesk -> Project => contacts and companies of the project
            else if (relation.RightType == EntityType.Project && relation.LeftType == EntityType.MyDesk)
            {
                // MyDesk to Project: the desk receives Link relations to the project's CreatedFor
                // contacts and companies, each one optionally followed by its own linked companies
                // or contacts.
                var leftId = relation.LeftId;
                var rightId = relation.RightId;

                if (shareBtwnPC)
                {
                    var contacts = EntityRelationDB.ListAllIds(EntityType.Project, rightId,
                        EntityType.Contact, EntityRelationType.CreatedFor);

                    if (contacts != null)
                    {
                        foreach (var c in contacts)
                        {
                            if (ContactDB.ContactFromContactId(c).IfSystem)
                            {
                                continue;
                            }

                            var participant = new EntityRelationItem(EntityType.MyDesk, leftId, EntityType.Contact,
                                c, EntityRelationType.Link);
                            if (EntityRelationDB.Contains(participant))
                            {
                                continue;
                            }

                            // Only contacts newly linked to the desk pull in their companies; a
                            // contact already linked was skipped before this step.
                            EntityRelationDB.Insert(sender, participant);
                            if (shareBtwnCC)
                            {
                                InsertContactCompaniesToDesk(sender, c, leftId);
                            }
                        }
                    }
                }

                if (shareBtwnPP)
                {
                    var companies = EntityRelationDB.ListAllIds(EntityType.Project, rightId,
                        EntityType.Company, EntityRelationType.CreatedFor);

                    if (companies != null)
                    {
                        foreach (var c in companies)
                        {
                            if (CompanyDB.CompanyFromCompanyId(c).IfSystem)
                            {
                                continue;
                            }

                            var participant = new EntityRelationItem(EntityType.MyDesk, leftId, EntityType.Company,
                                c, EntityRelationType.Link);
                            if (EntityRelationDB.Contains(participant))
                            {
                                continue;
                            }

                            // Likewise, only companies newly linked to the desk pull in their
                            // contacts, and only with AllowShareCompanysContacts on.
                            EntityRelationDB.Insert(sender, participant);
                            if (shareBtwnCCperson)
                            {
                                InsertCompanyContactsToDesk(sender, c, leftId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links every non-system company that ListAllIds gives for the contact with Link to the
        /// desk, skipping relations already present; a null list does nothing.
        /// </summary>
        private static void InsertContactCompaniesToDesk(object sender, Guid contactId, Guid deskId)
        {
            var companies = EntityRelationDB.ListAllIds(EntityType.Contact, contactId,
                EntityType.Company, EntityRelationType.Link);
            if (companies == null)
            {
                return;
            }

            foreach (var company in companies)
            {
                if (CompanyDB.CompanyFromCompanyId(company).IfSystem)
                {
                    continue;
                }

                var relation = new EntityRelationItem(EntityType.MyDesk, deskId, EntityType.Company,
                    company, EntityRelationType.Link);
                if (EntityRelationDB.Contains(relation))
                {
                    continue;
                }

                EntityRelationDB.Insert(sender, relation);
            }
        }

        /// <summary>
        /// Links every non-system contact that ListAllIds gives for the company with Link to the
        /// desk, skipping relations already present; a null list does nothing.
        /// </summary>
        private static void InsertCompanyContactsToDesk(object sender, Guid companyId, Guid deskId)
        {
            var contacts = EntityRelationDB.ListAllIds(EntityType.Company, companyId,
                EntityType.Contact, EntityRelationType.Link);
            if (contacts == null)
            {
                return;
            }

            foreach (var contact in contacts)
            {
                if (ContactDB.ContactFromContactId(contact).IfSystem)
                {
                    continue;
                }

                var relation = new EntityRelationItem(EntityType.MyDesk, deskId, EntityType.Contact,
                    contact, EntityRelationType.Link);
                if (EntityRelationDB.Contains(relation))
                {
                    continue;
                }

                EntityRelationDB.Insert(sender, relation);
            }
        }

        /// <summary>
        /// Wraps the single company id in a list so the multi-company method does the work.
        /// </summary>
        private static void InsertProjectCompanyToDesks(object sender, Guid projectId, Guid companyId)
        {
            InsertProjectCompaniesToDesks(sender, projectId, new List<Guid>() { companyId });
        }

        /// <summary>
        /// The desks are those ListAllIds gives for the project with MyDesk and Link, read once.
        /// Each non-system company is linked to every desk that lacks the relation, so two
        /// companies and three desks give up to six inserts. A null desk list inserts nothing,
        /// although each company is still looked up first.
        /// </summary>
        private static void InsertProjectCompaniesToDesks(object sender, Guid projectId, IList<Guid> companyIds)
        {
            var desks = EntityRelationDB.ListAllIds(EntityType.Project, projectId,
                EntityType.MyDesk, EntityRelationType.Link);

            foreach (var companyId in companyIds)
            {
                if (CompanyDB.CompanyFromCompanyId(companyId).IfSystem || desks == null)
                {
                    continue;
                }

                foreach (var desk in desks)
                {
                    var relation = new EntityRelationItem(EntityType.MyDesk, desk, EntityType.Company,
                        companyId, EntityRelationType.Link);
                    if (EntityRelationDB.Contains(relation))
                    {
                        continue;
                    }

                    EntityRelationDB.Insert(sender, relation);
                }
            }
        }

        /// <summary>
        /// Wraps the single contact id in a list so the multi-contact method does the work.
        /// </summary>
        private static void InsertProjectContactToDesks(object sender, Guid projectId, Guid contactId)
        {
            InsertProjectContactsToDesks(sender, projectId, new List<Guid>() { contactId });
        }

        /// <summary>
        /// Mirrors the company version: each non-system contact is linked to every desk of the
        /// project that lacks the relation, and a null desk list inserts nothing.
        /// </summary>
        private static void InsertProjectContactsToDesks(object sender, Guid projectId, IList<Guid> contactIds)
        {
            var desks = EntityRelationDB.ListAllIds(EntityType.Project, projectId,
                EntityType.MyDesk, EntityRelationType.Link);

            foreach (var contactId in contactIds)
            {
                if (ContactDB.ContactFromContactId(contactId).IfSystem || desks == null)
                {
                    continue;
                }

                foreach (var desk in desks)
                {
                    var relation = new EntityRelationItem(EntityType.MyDesk, desk, EntityType.Contact,
                        contactId, EntityRelationType.Link);
                    if (EntityRelationDB.Contains(relation))
                    {
                        continue;
                    }

                    EntityRelationDB.Insert(sender, relation);
                }
            }
        }

        /// <summary>
        /// Shows one warning naming all given system entities, with singular or plural text chosen
        /// by whether exactly one entity is given.
        /// </summary>
        private static void ShowSystemEntityMessage(EntityRelationType relationType,
		                                            List<IEntityItem> systemEntities)
        {
            var systemEntitiesStr = new StringBuilder();

            foreach (var entity in systemEntities)
            {
                // Each name is followed by a comma and a space, so the last two characters are
                // always an extra separator.
                systemEntitiesStr.AppendFormat("{0}, ", entity.Name);
            }

            // Drops the trailing separator: names Alpha and Beta build 'Alpha, Beta, ' of 13
            // characters, and ToString(0, 11) gives 'Alpha, Beta'. An empty list gives an empty
            // string.
            var systemEntitiesConv = systemEntitiesStr.Length == 0
                ? systemEntitiesStr.ToString()
                : systemEntitiesStr.ToString(0, systemEntitiesStr.Length - 2);

            // Link uses the 'not moved' texts and CreatedFor the 'not added' texts with the
            // project type name; any other relation type shows nothing.
            if (relationType == EntityRelationType.Link)
            {
                PELDEBEXMessageBox.Show(systemEntities.Count == 1
                    ? LanguageService.GetString(LanguageConstant.LANG_SYSTEM_ENTITY_NOT_MOVED, systemEntitiesConv)
                    : LanguageService.GetString(LanguageConstant.LANG_SYSTEM_ENTITIES_NOT_MOVED, systemEntitiesConv), systemEntities.Count == 1 ? LanguageService.GetString(LanguageConstant.LANG_CANT_INSERT_SYSTEM_ENTITY) : LanguageService.GetString(LanguageConstant.LANG_CANT_INSERT_SYSTEM_ENTITIES),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            else if (relationType == EntityRelationType.CreatedFor)
            {
                PELDEBEXMessageBox.Show(systemEntities.Count == 1
	                    ? LanguageService.GetString(LanguageConstant.LANG_SYSTEM_ENTITY_NOT_ADDED, systemEntitiesConv, Library.ClientLibrary.Entity.GetEntityName(EntityType.Project))
	                    : LanguageService.GetString(
		                    LanguageConstant.LANG_SYSTEM_ENTITIES_NOT_ADDED, systemEntitiesConv, Library.ClientLibrary.Entity.GetEntityName(EntityType.Project)),
                    systemEntities.Count == 1 ? LanguageService.GetString(LanguageConstant.LANG_CANT_INSERT_SYSTEM_ENTITY) : LanguageService.GetString(LanguageConstant.LANG_CANT_INSERT_SYSTEM_ENTITIES), MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Replaces the relation from sourceEntity to currentEntity with one from destEntity to
        /// currentEntity of the same type, through MoveLink, after checking that the new one is not
        /// already present and asking the user. changeForAll and dr are the caller's loop state
        /// passed by reference, so an answer given here holds for the caller's later items.
        /// </summary>
        private static void MoveEntityToEntity(ISinglePanel sender, IEntityItem destEntity, 
		                                      IEntityItem currentEntity, IEntityItem sourceEntity, EntityRelationType relationType,
		                                      ref bool changeForAll, ref DialogResult dr, int entityCount)
        {
            var relation = new EntityRelationItem(destEntity.EntityType, destEntity.Id,
                currentEntity.EntityType, currentEntity.Id, relationType);
            var oldRelation = new EntityRelationItem(sourceEntity.EntityType, sourceEntity.Id,
                currentEntity.EntityType, currentEntity.Id, relationType);

            // An existing target relation shows a warning and returns without reading or changing
            // changeForAll or dr.
            if (EntityRelationDB.Contains(relation))
            {
                PELDEBEXMessageBox.Show(
                    LanguageService.GetString(LanguageConstant.LANG_CANNOT_MOVE_ENTITY_ALREADY_EXISTS, Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType, true, true),
	                    currentEntity.Name, Library.ClientLibrary.Entity.GetEntityName(destEntity.EntityType), destEntity.Name),
                    LanguageService.GetString(LanguageConstant.LANG_IS_ALREADY_ENTITY_RELATION), MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // After 'for all', any answer other than Yes skips this item; the caller keeps
            // looping, and each later item returns here too.
            if (changeForAll && dr != DialogResult.Yes)
            {
                return;
            }

            // The prompt gets the caller's remaining count and can set changeForAll for the caller
            // through the ref parameter.
            if (!changeForAll)
            {
                dr = FrmMessageBox.Show(Global.Global.FrmMain,
                    LanguageService.GetString(LanguageConstant.LANG_ASK_SAVE_PROJECT_PARTICIPANT, Library.ClientLibrary.Entity.GetEntityName(currentEntity.EntityType),
	                    currentEntity.Name, Library.ClientLibrary.Entity.GetEntityName(destEntity.EntityType), destEntity.Name),
                    LanguageService.GetString(LanguageConstant.LANG_SAVE_PROJECT_PARTICIPANT), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, entityCount, ref changeForAll);
            }

            if (dr != DialogResult.Yes)
            {
                return;
            }

            // MoveLink receives the sender panel and both relations, the old one built from
            // sourceEntity and the new one from destEntity.
            EntityRelationDB.MoveLink(sender, oldRelation, relation);
        }
    }
}
