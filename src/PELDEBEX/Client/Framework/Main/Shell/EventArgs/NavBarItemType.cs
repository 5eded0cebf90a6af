/*
 * Items of the navigation bar that the shell can show panels for.
 */
namespace PELDEBEX.Client.Framework.Main.Shell.EventArgs;

public enum NavBarItemType
{
    Person,
    Account,
    Project,
    Maps
}
