namespace PELDEBEX.Client.Framework.Main.Shell.EventArgs;

/// <summary>
/// Asks the shell to show the panel of a navigation bar item.
/// </summary>
public class ShowNavBarItemArgs : System.EventArgs
{
    public ShowNavBarItemArgs(NavBarItemType navBarItemType) => NavBarItemType = navBarItemType;

    public NavBarItemType NavBarItemType { get; }
}
