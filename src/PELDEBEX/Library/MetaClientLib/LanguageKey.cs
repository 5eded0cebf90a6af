/*
 * Holds language keys for the add-to-project dialog. Several repeat keys found elsewhere, for
 * example "AddToProject.EnterName" here and in INFORMATION.EMPTY_ENTITY_NAME, so renaming a key
 * means checking each class that holds it.
 */
namespace PELDEBEX.Library.MetaClientLib;

/// <summary>
/// Language keys of the add-to-project dialog.
/// </summary>
public static class LanguageKey
{
    public const string AddToProject_AddToProject = "AddToProject.Title";
    public const string AddToProject_AddExisting = "AddToProject.ByName";
    public const string Demand_Add_To = "AddToProject.FromList";
    public const string ProjectList_NewProject = "AddToProject.NewProject";
    public const string ProjectList_Please_Enter_New = "AddToProject.EnterName";
    public const string ProjectList_Please_Select = "AddToProject.Select";
    public const string ProjectList_Sure_Add_To_Existing_Project = "AddToProject.AddToExisting";
    public const string Caption_Project = "AddToProject.Caption";
    public const string Caption_Error = "Common.Error";
    public const string OK = "Common.OK";
    public const string Cancel = "Common.Cancel";
}
