using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.ClientLibrary;

public static class Entity
{
    /// <summary>The name of the entity type as the user reads it: "Contact", "contacts"...</summary>
    public static string GetEntityName(EntityType entityType, bool singular = true, bool lowerCase = false)
    {
        string key = entityType switch
        {
            EntityType.Contact => "Contact",
            EntityType.Company => "Company",
            EntityType.Project => "Project",
            EntityType.Category => "Category",
            EntityType.MyDesk => "MyDesk",
            EntityType.User => "User",
            _ => "Entity"
        };
        string name = LanguageService.GetString("EntityName." + key + (singular ? "" : ".Plural"));
        return lowerCase ? name.ToLower() : name;
    }
}
