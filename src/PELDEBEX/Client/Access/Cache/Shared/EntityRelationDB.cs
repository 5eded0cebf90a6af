/*
 * Forwards relation reads and changes to the server's relation table, taking no cache of its own.
 * MoveLink swaps one relation for another with two separate calls. IfOwnEntity checks ownership by
 * listing what the logged-in user is linked to by Belong.
 */
using System;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The client's access to the relations between entities, through the server.
/// </summary>
public static class EntityRelationDB
{
    /// <summary>
    /// Example: (Project, p, Contact, Relation) gives the ids of the contacts linked to project p.
    /// </summary>
    public static Guid[] ListAllIds(EntityType entityType, Guid entityId, EntityType relatedType, EntityRelationType relationType) =>
        ServerProvider.Server.EntityRelationDB.ListAllIds(entityType, entityId, relatedType, relationType);

    /// <summary>
    /// Asks whether this exact relation exists.
    /// </summary>
    public static bool Contains(EntityRelationItem relation) => ServerProvider.Server.EntityRelationDB.Contains(relation);

    public static void Insert(object sender, EntityRelationItem relation) => ServerProvider.Server.EntityRelationDB.Insert(relation);

    /// <summary>
    /// Removes only the relation. The other DeleteRemove builds the item with the parent first and
    /// the entity second.
    /// </summary>
    public static void DeleteRemove(object sender, EntityRelationItem relation) => ServerProvider.Server.EntityRelationDB.Delete(relation);

    /// <summary>Takes the entity away from the parent: the relation between them goes, the entity stays.</summary>
    public static void DeleteRemove(object sender, EntityType entityType, Guid entityId, EntityType parentType, Guid parentId, EntityRelationType relationType) =>
        DeleteRemove(sender, new EntityRelationItem(parentType, parentId, entityType, entityId, relationType));

    /// <summary>
    /// Delete runs before Insert; if Insert throws, the old relation is already gone.
    /// </summary>
    public static void MoveLink(object sender, EntityRelationItem oldRelation, EntityRelationItem newRelation)
    {
        ServerProvider.Server.EntityRelationDB.Delete(oldRelation);
        ServerProvider.Server.EntityRelationDB.Insert(newRelation);
    }

    /// <summary>
    /// Deletes the entity itself with all its relations, not just a single link.
    /// </summary>
    public static void DeleteEntity(object sender, IEntityItem entity) => ServerProvider.Server.EntityRelationDB.DeleteEntity(entity.EntityType, entity.Id);

    /// <summary>Whether the entity belongs to the logged-in user.</summary>
    public static bool IfOwnEntity(EntityType entityType, Guid entityId) =>
        ListAllIds(EntityType.User, Global.Global.LoginUserId, entityType, EntityRelationType.Belong).Contains(entityId);
}
