namespace PELDEBEX.ServerCluster.MetaData;

/// <summary>
/// A custom field of an entity: the name its value is stored under and the description users see.
/// </summary>
public interface IEntityMeta
{
    string Name { get; }
    string Description { get; }
}
