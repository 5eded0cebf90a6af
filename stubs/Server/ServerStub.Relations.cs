// Stand-in for the PELDEBEX server: the relations between entities.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

// How relations are stored and asked for, from either side: a project's participant is one Project -> Contact|Company
// `Relation` (every relation type between a project and a contact or company means it); a contact's link to a company
// is one Contact -> Company `Work` (every relation type between a contact and a company means it: Work, Link, Sibling,
// Related, EntityParentIsChild, EntityChildIsParent); `Belong` to a user is ownership (OwnerId), not a stored relation.
// Every other relation is stored and matched with its own type.
public partial class ServerStub : IEntityRelationDB
{
    Guid[] IEntityRelationDB.ListAllIds(EntityType entityType, Guid entityId, EntityType relatedType, EntityRelationType relationType) =>
        Related(entityType, entityId, relatedType, relationType).ToArray();

    bool IEntityRelationDB.Contains(EntityRelationItem relation) => IsRelated(relation);

    void IEntityRelationDB.Insert(EntityRelationItem relation) => Link(relation);

    void IEntityRelationDB.Delete(EntityRelationItem relation) => Unlink(relation);

    void IEntityRelationDB.DeleteEntity(EntityType entityType, Guid entityId)
    {
        lock (Data)
        {
            if (Data.Contacts.Any(m => m.Contact.Id == entityId && m.Contact.IfSystem) || Data.Companies.Any(m => m.Company.Id == entityId && m.Company.IfSystem))
                throw new InvalidOperationException("A user's own contact or company can't be deleted.");
            Data.Relations.RemoveAll(m => m.LeftType == entityType && m.LeftId == entityId || m.RightType == entityType && m.RightId == entityId);
            if (entityType == EntityType.Contact) Data.Contacts.RemoveAll(m => m.Contact.Id == entityId);
            if (entityType == EntityType.Company) Data.Companies.RemoveAll(m => m.Company.Id == entityId);
            if (entityType == EntityType.Project) Data.Projects.RemoveAll(m => m.Project.Id == entityId);
            if (entityType == EntityType.Category) Data.Categories.RemoveAll(m => m.Category.Id == entityId);
        }
    }

    private static EntityRelationType Kind(EntityType left, EntityType right, EntityRelationType relationType)
    {
        bool IsOne(EntityType a, EntityType b) => left == a && right == b || left == b && right == a;
        if (IsOne(EntityType.Project, EntityType.Contact) || IsOne(EntityType.Project, EntityType.Company)) return EntityRelationType.Relation;
        if (IsOne(EntityType.Contact, EntityType.Company)) return EntityRelationType.Work;
        return relationType;
    }

    private List<Guid> Related(EntityType entityType, Guid entityId, EntityType relatedType, EntityRelationType relationType)
    {
        lock (Data)
        {
            if (entityType == EntityType.User && relationType == EntityRelationType.Belong) return Owners(relatedType).Where(m => m.OwnerId == entityId).Select(m => m.Id).ToList();
            EntityRelationType kind = Kind(entityType, relatedType, relationType);
            return Data.Relations.Where(m => m.RelationType == kind).SelectMany(m =>
                m.LeftType == entityType && m.LeftId == entityId && m.RightType == relatedType ? new[] { m.RightId } :
                m.RightType == entityType && m.RightId == entityId && m.LeftType == relatedType ? new[] { m.LeftId } : new Guid[0]).Distinct().ToList();
        }
    }

    private IEnumerable<(Guid Id, Guid OwnerId)> Owners(EntityType entityType) => entityType switch
    {
        EntityType.Contact => Data.Contacts.Select(m => (m.Contact.Id, m.Contact.OwnerId)),
        EntityType.Company => Data.Companies.Select(m => (m.Company.Id, m.Company.OwnerId)),
        EntityType.Project => Data.Projects.Select(m => (m.Project.Id, m.Project.OwnerId)),
        EntityType.Category => Data.Categories.Select(m => (m.Category.Id, m.Category.OwnerId)),
        _ => Enumerable.Empty<(Guid, Guid)>()
    };

    private bool IsRelated(EntityRelationItem relation) => Related(relation.LeftType, relation.LeftId, relation.RightType, relation.RelationType).Contains(relation.RightId);

    private void Link(EntityRelationItem relation)
    {
        lock (Data)
        {
            if (IsRelated(relation)) return;
            EntityRelationType kind = Kind(relation.LeftType, relation.RightType, relation.RelationType);
            bool swap = kind == EntityRelationType.Relation && relation.RightType == EntityType.Project || kind == EntityRelationType.Work && relation.RightType == EntityType.Contact;
            Data.Relations.Add(swap
                ? new EntityRelationItem(relation.RightType, relation.RightId, relation.LeftType, relation.LeftId, kind)
                : new EntityRelationItem(relation.LeftType, relation.LeftId, relation.RightType, relation.RightId, kind));
        }
    }

    private void Unlink(EntityRelationItem relation)
    {
        lock (Data)
        {
            EntityRelationType kind = Kind(relation.LeftType, relation.RightType, relation.RelationType);
            Data.Relations.RemoveAll(m => m.RelationType == kind &&
                (m.LeftType == relation.LeftType && m.LeftId == relation.LeftId && m.RightType == relation.RightType && m.RightId == relation.RightId ||
                 m.LeftType == relation.RightType && m.LeftId == relation.RightId && m.RightType == relation.LeftType && m.RightId == relation.LeftId));
        }
    }
}
