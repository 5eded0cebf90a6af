using System.Linq;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Data;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// Reads any entity's business item, read anew from the server.
/// </summary>
public static class CommonDB
{
    /// <summary>The entity's item; null when there is no such entity.</summary>
    public static IEntityItem GetEntityItem(ServerCluster.Object.Entity entity) => EntityItems.Read(entity.EntityType, new[] { entity.Id }).FirstOrDefault();

    public static string GetEntityName(ServerCluster.Object.Entity entity) => GetEntityItem(entity)?.Name;
}
