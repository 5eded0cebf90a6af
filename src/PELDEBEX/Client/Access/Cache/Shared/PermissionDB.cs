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

    public static bool IsAuthorized(ProjectShort project, AccessRight right) => IsAuthorized(new ProjectItem(project), right);

    /// <summary>Whether the user may act on the owner's entities of the type (create them, ...): only the rights the server grants count, even to the owner.</summary>
    public static bool IsAuthorized(OwnerEntity owner, AccessRight right) =>
        (ServerProvider.Server.PermissionDB.GetRights(owner.EntityType, owner.OwnerId, Global.Global.LoginUserId) & right) == right;
}
