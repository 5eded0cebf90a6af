using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Cache.Shared;

public static class UserDB
{
    public static User UserFromUserId(Guid userId) => ServerProvider.Server.UserDB.Read(userId);
}
