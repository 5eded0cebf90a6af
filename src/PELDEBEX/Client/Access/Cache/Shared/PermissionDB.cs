using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Access.Cache.Shared;

public static class PermissionDB
{
    /// <summary>The owner holds every right; another user the rights the server grants him.</summary>
    public static bool IsAuthorized(IEntityItem item, AccessRight right)
    {
        if (item.OwnerId == Global.Global.LoginUserId) return true;
        return (ServerProvider.Server.PermissionDB.GetRights(item.EntityType, item.Id, Global.Global.LoginUserId) & right) == right;
    }
}
