using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;

/// <summary>
/// Asks the business panel to select the items.
/// </summary>
public class SelectItemsArgs : System.EventArgs
{
    public SelectItemsArgs(EntityType entityType, IList<IEntityItem> items)
    {
        EntityType = entityType;
        Items = items;
    }

    public EntityType EntityType { get; }
    public IList<IEntityItem> Items { get; }
}
