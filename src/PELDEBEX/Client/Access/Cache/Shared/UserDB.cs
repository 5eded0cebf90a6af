/*
 * Reads users from the server on every call, with no cache; CurrentUser wraps the logged-in user's
 * record as an entity item.
 */
using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Cache.Shared;

public static class UserDB
{
    public static User UserFromUserId(Guid userId) => ServerProvider.Server.UserDB.Read(userId);

    public static IEntityItem CurrentUser() => new UserItem(UserFromUserId(Global.Global.LoginUserId));
}
