/*
 * Names of actions sent to the shell and to the business panel.
 */
namespace PELDEBEX.Client.Framework.Main.Shell.Types;

public static class ActionList
{
    public const string DisplayPanel = "Main.Shell.DisplayPanel";
    public const string BusinessPanelSelectItems = "Main.BusinessPanel.SelectItems";
}
