/*
 * Exposes the user-configured display names of entity types, asking the client library on every
 * read rather than holding a copy.
 */
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Config;

/// <summary>
/// The names the user gives the entity types.
/// </summary>
public static class EntityName
{
    public static string Project => Library.ClientLibrary.Entity.GetEntityName(EntityType.Project);
    public static string Company => Library.ClientLibrary.Entity.GetEntityName(EntityType.Company);
    /// <summary>
    /// The false argument is all that sets the plural properties apart from the singular ones,
    /// which leave it at its default.
    /// </summary>
    public static string CompanyPlural => Library.ClientLibrary.Entity.GetEntityName(EntityType.Company, false);
    public static string Category => Library.ClientLibrary.Entity.GetEntityName(EntityType.Category);
    public static string CategoryPlural => Library.ClientLibrary.Entity.GetEntityName(EntityType.Category, false);
}
