// Stand-in for the PELDEBEX server: the relations between entities, and the categories.
using System;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

public partial class ServerStub : IEntityRelationDB, ICategoryDB
{
    Guid[] IEntityRelationDB.ListAllIds(EntityType entityType, Guid entityId, EntityType relatedType, EntityRelationType relationType) =>
        Data.Relations.Where(m => m.RelationType == relationType)
            .SelectMany(m => m.LeftType == entityType && m.LeftId == entityId && m.RightType == relatedType ? new[] { m.RightId }
                : m.RightType == entityType && m.RightId == entityId && m.LeftType == relatedType ? new[] { m.LeftId }
                : Array.Empty<Guid>())
            .Distinct().ToArray();

    CategoryLong ICategoryDB.Read(Guid categoryId) => Data.Categories.FirstOrDefault(m => m.Category.Id == categoryId);
}
