/*
 * Holds the duplicate manager's text keys as string constants, each equal to its own member name
 * through nameof, so renaming a member also changes the key it looks up.
 */
namespace PELDEBEX.Client.Entity;

/// <summary>
/// Names of the duplicate managers' texts; each name is its language key.
/// </summary>
public static class FrmDuplicateManagerRS
{
    /// <summary>
    /// Each key must match an entry in the language resources exactly; nameof keeps the spelling in
    /// step with the member name, but not with the resources.
    /// </summary>
    public const string Title = nameof(Title);
    public const string ButtonDetect = nameof(ButtonDetect);
    public const string ButtonMerge = nameof(ButtonMerge);
    public const string ButtonView = nameof(ButtonView);
    public const string CaptionLoading = nameof(CaptionLoading);
    public const string DescriptionLoading = nameof(DescriptionLoading);
    public const string InfoNoDuplicate = nameof(InfoNoDuplicate);
    public const string ConfirmDelete = nameof(ConfirmDelete);
    public const string InfoDeleteAProgressing = nameof(InfoDeleteAProgressing);
    public const string ErrorSystemItemCannotBeDeleted = nameof(ErrorSystemItemCannotBeDeleted);
    public const string CaptionDeletionNotAllowed = nameof(CaptionDeletionNotAllowed);
    public const string ErrorNotAuthorizedToDeleteItem = nameof(ErrorNotAuthorizedToDeleteItem);
    public const string CaptionPermissionDenied = nameof(CaptionPermissionDenied);
}
