/*
 * Maps the business panel commands' texts to language keys, all under the ItemAction prefix except
 * Error, which reuses the shared Common.Error entry. These are compile-time constants, so callers
 * in other assemblies embed their values; changing one means rebuilding those callers and updating
 * the language resources too.
 */
namespace PELDEBEX.Client.Entity;

/// <summary>
/// Language keys of the business panel commands.
/// </summary>
public static class LangKeys
{
    public const string Appointment = "ItemAction.Appointment";
    public const string AssignedProjectParticipantExistsMsg = "ItemAction.AssignedProjectParticipantExistsMsg";
    public const string CanNotAddItem = "ItemAction.CanNotAddItem";
    public const string CanNotOpenUrl = "ItemAction.CanNotOpenUrl";
    public const string ConfirmDeleteFromOwnerMsg = "ItemAction.ConfirmDeleteFromOwnerMsg";
    public const string ConfirmRemoveMsg = "ItemAction.ConfirmRemoveMsg";
    public const string Delete = "ItemAction.Delete";
    public const string DeleteEntityFailedMsg = "ItemAction.DeleteEntityFailedMsg";
    public const string EmailAddress = "ItemAction.EmailAddress";
    public const string EntityCountReachMaxAllowed = "ItemAction.EntityCountReachMaxAllowed";
    /// <summary>
    /// This is the only key outside the ItemAction group, so editing the Common.Error resource
    /// changes this text along with every other text that uses that entry.
    /// </summary>
    public const string Error = "Common.Error";
    public const string GettingMemberFailed = "ItemAction.GettingMemberFailed";
    public const string MemberNotHave = "ItemAction.MemberNotHave";
    public const string NewEmail = "ItemAction.NewEmail";
    public const string NewLetter = "ItemAction.NewLetter";
    public const string NewLetterFailedMsg = "ItemAction.NewLetterFailedMsg";
    public const string NoDefaultWordTemplate = "ItemAction.NoDefaultWordTemplate";
    public const string Note = "ItemAction.Note";
    public const string ProjectContainsOnlyOneProjectParticpantMsg = "ItemAction.ProjectContainsOnlyOneProjectParticpantMsg";
    public const string RemoveMemberFromEntityFailedMsg = "ItemAction.RemoveMemberFromEntityFailedMsg";
    public const string Warn = "ItemAction.Warn";
    public const string WordTemplate = "ItemAction.WordTemplate";
}
