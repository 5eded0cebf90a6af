/*
 * Turns an entity type into its display name, read from the language texts.
 */
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.ClientLibrary;

public static class Entity
{
    /// <summary>The name the user gives the entity type, singular or plural, capitalised or in lower case.</summary>
    public static string GetEntityName(EntityType entityType, bool singular = true, bool capital = true)
    {
        // Types without a key of their own fall back to Item.
        string key = entityType switch
        {
            EntityType.Contact => "Contact",
            EntityType.Company => "Company",
            EntityType.Project => "Project",
            EntityType.Category => "Category",
            EntityType.MyDesk => "MyDesk",
            EntityType.User => "User",
            _ => "Item"
        };
        // For example, Company in the plural looks up EntityName.Company.Plural; when that text is
        // missing, GetString returns the key itself.
        string name = LanguageService.GetString("EntityName." + key + (singular ? "" : ".Plural"));
        // Lower-cases using the current culture.
        return capital ? name : name.ToLower();
    }

    /// <summary>
    /// Passes its arguments straight to GetEntityName.
    /// </summary>
    public static string GetCurrentEntityName(EntityType entityType, bool singular, bool capital) => GetEntityName(entityType, singular, capital);
}
