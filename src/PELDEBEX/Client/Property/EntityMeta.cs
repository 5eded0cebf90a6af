using System;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Organization;

namespace PELDEBEX.Client.Property;

/// <summary>
/// What the custom field definitions of every entity type share.
/// </summary>
[Serializable]
public abstract class EntityMeta : IEntityMeta
{
    public string Name { get; set; }
    public string Description { get; set; }
    public bool Printable { get; set; }
    public int Position { get; set; }
    public CustomFieldType FieldType { get; set; }
}
