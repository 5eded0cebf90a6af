/*
 * Collects the merge screens' language keys and their message captions, the names of their item
 * controls, a font family and two fixed owner texts.
 */
namespace PELDEBEX.ServerCluster.Entity;

/// <summary>
/// Language keys and control names of the merge screens.
/// </summary>
public static class MultiLanguageConst
{
    public const string MERGE_FORM_NAME = "Merge.Title";
    public const string MERGE_LABEL_TEXT_CONTENT = "Merge.Text";
    public const string MERGE_NO_DOCUMENT_SELECTED = "Merge.NoItemSelected";
    public const string MERGE_NO_DOCUMENT_SELECTED_CAPTION = "Merge.NoItemSelected.Caption";
    public const string MERGE_SYSTEM_OBJECT = "Merge.SystemItem";
    public const string MERGE_SYSTEM_OBJECT_UPPERCASE = "Merge.SystemItem.Caption";
    public const string MERGE_INSUFFICIENT_PERMISSION = "Merge.InsufficientPermission";
    public const string MERGE_INSUFFICIENT_PERMISSION_CAPTION = "Merge.InsufficientPermission.Caption";
    public const string MERGE_ERROR = "MERGE_ERROR";
    public const string ERROR_UPPERCASE = "ERROR_UPPERCASE";
    public const string OK = "Common.OK";
    public const string Cancel = "Common.Cancel";
    /// <summary>
    /// These are control names, not language keys, so code that finds controls by name must use
    /// exactly these strings.
    /// </summary>
    public const string C_RADIOBUTTON_DOCUMENT_LIST_RADIOBUTTON = "rdoItem";
    public const string MERGE_LABEL_DOCUMENT_NAME = "lblName";
    public const string MERGE_LABEL_DOCUMENT_EMAIL = "lblEmail";
    public const string MERGE_LABEL_DOCUMENT_DATE_TIME = "lblCreated";
    public const string MERGE_LABEL_DOCUMENT_AUTHOR = "lblOwner";
    public const string C_TEXT_FONT_SEGOEUI = "Segoe UI";
    /// <summary>
    /// Plain text used as it stands, without a language lookup.
    /// </summary>
    public const string C_LABEL_AUTHOR_ = "Owner: ";
    public const string C_LABEL_AUTHOR_P = "Owner: -";
}
