namespace PELDEBEX.ServerCluster.Organization;

/// <summary>
/// The kinds of value a custom field holds.
/// </summary>
public enum CustomFieldType
{
    Text,
    Date,
    CheckBox
}
