namespace PELDEBEX.Client.Language;

/// <summary>
/// Language keys of texts of the older dialogs.
/// </summary>
public static class TEXT
{
    public const string ADD_TO_PROJECT = "AddToProject.Title";
    public const string ADD_TO_NEW_PROJECT_MESS = "AddToProject.ByName";
    public const string ADD_TO_EXIST_PROJECT_MESS = "AddToProject.FromList";
    public const string BUTTON_OK = "Common.OK";
    public const string BUTTON_CANCEL = "Common.Cancel";
}
