using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.Shell.Types;

public static class Utils
{
    /// <summary>The navigation bar item that shows entities of the type.</summary>
    public static NavBarItemType ConvertEntityType(EntityType entityType) => entityType switch
    {
        EntityType.Company => NavBarItemType.Account,
        EntityType.Project => NavBarItemType.Project,
        _ => NavBarItemType.Person
    };
}
