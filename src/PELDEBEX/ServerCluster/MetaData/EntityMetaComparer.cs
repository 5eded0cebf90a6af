using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.MetaData;

/// <summary>
/// Orders custom fields by their position.
/// </summary>
public class EntityMetaComparer : IComparer<IEntityMeta>
{
    public int Compare(IEntityMeta x, IEntityMeta y) => x.Position.CompareTo(y.Position);
}
