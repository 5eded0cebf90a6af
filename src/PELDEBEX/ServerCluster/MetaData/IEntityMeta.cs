using PELDEBEX.ServerCluster.Organization;

namespace PELDEBEX.ServerCluster.MetaData;

/// <summary>
/// The definition of a custom field of contacts, companies or projects.
/// </summary>
public interface IEntityMeta
{
    /// <summary>The key of the field's value in the item's extension values.</summary>
    string Name { get; }

    /// <summary>The field's label.</summary>
    string Description { get; }

    bool Printable { get; }

    /// <summary>The field's place among the others.</summary>
    int Position { get; }

    CustomFieldType FieldType { get; }
}
