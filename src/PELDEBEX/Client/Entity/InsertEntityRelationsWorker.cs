/*
 * Links a target entity to each entity in a list through the shared relation cache, running on the
 * AsyncWorker base. For each pair it builds an EntityRelationItem. It inserts the item and
 * refreshes related entities only when the cache does not already contain it. Progress is reported
 * once before the loop and after every item, and the target entity is returned.
 */
using PELDEBEX.Client.Access.Cache;
using Shared = PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;

namespace PELDEBEX.Client.Entity;

public class InsertEntityRelationsWorker : AsyncWorker<EntityRelationArgs, IEntityItem>
{
    private EntityRelationArgs mArgs;

    /// <summary>
    /// Progress starts at 0 of N, so three entities report 0/3, 1/3, 2/3 and 3/3; an empty array
    /// reports 0/0 once and returns the target untouched.
    /// </summary>
    protected override IEntityItem _Run(EntityRelationArgs param)
    {
        var processed = 0;
        OnWorkerProgress(processed, param.EntitiesToLink.Length,
            LanguageService.GetString(
                "ID_TEXT_LABEL_INSERTING_ENTITY_RELATION",
                processed, param.EntitiesToLink.Length,
                param.EntitiesToLink.Length == 1
                    ? LanguageService.GetString("ID_TEXT_LABEL_ENTITIES-1conj").ToLower()
                    : LanguageService.GetString("ID_TEXT_LABEL_ENTITIES-1conj").ToLower()));
        mArgs = param;
        foreach (var entityItem in param.EntitiesToLink)
        {
            // The target supplies the first type and id and the linked entity the second, so the
            // relation's direction follows the argument roles.
            var entityRelationItem = new EntityRelationItem(param.TargetEntity.EntityType, param.TargetEntity.Id,
                entityItem.EntityType, entityItem.Id, param.RelationType);
            // Pairs already in the cache are skipped, so rerunning with the same list adds no
            // duplicates and does not refresh related entities again.
            if (!Shared.EntityRelationDB.Contains(entityRelationItem))
            {
                Shared.EntityRelationDB.Insert(this, entityRelationItem);
                EntityRelation.UpdateRelatedEntities(this, entityRelationItem);
            }

            // Counted whether or not an insert happened, so progress always reaches the array
            // length.
            processed++;
            OnWorkerProgress(processed, param.EntitiesToLink.Length,
                LanguageService.GetString(
                    "ID_TEXT_LABEL_INSERTING_ENTITY_RELATION",
                    processed, param.EntitiesToLink.Length,
                    param.EntitiesToLink.Length == 1
                        ? LanguageService.GetString("ID_TEXT_LABEL_ENTITIES-1conj").ToLower()
                        : LanguageService.GetString("ID_TEXT_LABEL_ENTITIES-1conj").ToLower()));
        }

        return param.TargetEntity;
    }
}
