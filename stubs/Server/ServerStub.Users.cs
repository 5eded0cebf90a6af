// Stand-in for the PELDEBEX server: users and the rights they grant each other.
using System;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Stubs.Server;

public partial class ServerStub : IUserDB, IPermissionDB
{
    User IUserDB.Read(Guid userId) => Data.Users.FirstOrDefault(m => m.Id == userId);

    AccessRight IPermissionDB.GetRights(EntityType entityType, Guid entityId, Guid userId) =>
        Data.Permissions.Where(m => m.EntityType == entityType && m.EntityId == entityId && m.UserId == userId)
            .Aggregate(AccessRight.None, (rights, m) => rights | m.Rights);
}
