using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Framework.Common;

/// <summary>
/// The names of the items the modules make, as subjects end with them.
/// </summary>
public static class ItemName
{
    public static string Opportunity => LanguageService.GetString("ItemName.Opportunity");
    public static string Task => LanguageService.GetString("ItemName.Task");
}
