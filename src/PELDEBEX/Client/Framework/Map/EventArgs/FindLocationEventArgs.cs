using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Framework.Map.EventArgs;

/// <summary>
/// Asks the map to show the items at their addresses, from the origin (the user's address; null for none).
/// </summary>
public class FindLocationEventArgs : System.EventArgs
{
    public FindLocationEventArgs(EntityType entityType, IEntityItem[] items, PostAddress origin, PostAddress[] addresses)
    {
        EntityType = entityType;
        Items = items;
        Origin = origin;
        Addresses = addresses;
    }

    public EntityType EntityType { get; }
    public IEntityItem[] Items { get; }
    public PostAddress Origin { get; }
    public PostAddress[] Addresses { get; }
}
