/*
 * Maps fixed numbers to strings through one dictionary built when the class is first used; callers
 * fetch an entry by number with Get, and nothing in the class adds to or changes the table
 * afterwards.
 */
using System.Collections.Generic;

namespace PELDEBEX.Client.Entity;

/// <summary>
/// The module's string table: the string stored under each number (language keys unless said).
/// </summary>
public static class StringTable
{
    /// <summary>
    /// The numbers are sparse and unordered by meaning, so an entry can only be reached by its
    /// exact number; a few values are plain text rather than keys, such as the merge failure
    /// message under 19578.
    /// </summary>
    private static readonly Dictionary<int, string> m_strings = new Dictionary<int, string>
    {
        [672] = "Entity.AlreadyParticipant",
        [758] = "Entity.AlreadyParticipant.Caption",
        [2746] = "Main.BusinessPanel.Modules.ctrlBusinessPanel",
        [2838] = "Main.BusinessPanel.EventKeys.SelectedEntitiesChanged",
        [3740] = "Form.Entity.FrmAddProjectMember.Text",
        [3804] = "Form.Entity.FrmAddProjectMember.Available",
        [3868] = "Form.Entity.FrmAddProjectMember.Description",
        [3942] = "Form.Entity.FrmAddProjectMember.Participants",
        [3996] = "Common.OK",
        [4032] = "Common.Cancel",
        [4076] = "Form.Entity.FrmAddProjectMember.Remove",
        [4120] = "Common.Name",
        [5158] = "Main.Shell",
        [5214] = "Main.Shell.DisplayPanel",
        [5296] = "Main.BusinessPanel.SelectItems",
        [7088] = "MERGE_ERROR",
        [7176] = "ERROR_UPPERCASE",
        [14708] = " ",
        [18300] = "Documents.DocumentDepot",
        [18402] = "Main.ContentPanel",
        [18490] = "Main.ContentPanel.ShowContent",
        [18574] = "Documents.DocumentDepot.Associate",
        [18672] = "Entity.AddingParticipants",
        [18732] = "Entity.Participants",
        [18788] = "Entity.Participant",
        [18832] = "Entity.Merge.NothingToMerge",
        [18928] = "Entity.Merge.NothingToMerge.Caption",
        [19030] = "Entity.Merge.GroupsFound",
        [19130] = "Entity.Merge.GroupsFound.Caption",
        [19236] = "Entity.Merge.ItemLine",
        [19316] = "Entity.Merge.NoEmail",
        [19388] = "Entity.Merge.Confirm",
        [19480] = "Entity.Merge.Confirm.Caption",
        [19578] = "Merging the items failed."
    };

    /// <summary>
    /// The indexer has no fallback, so a number missing from the table throws KeyNotFoundException;
    /// Get(3996) yields the string "Common.OK" itself, not any translation of it.
    /// </summary>
    public static string Get(int id) => m_strings[id];
}
