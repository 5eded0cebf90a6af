namespace PELDEBEX.Client.Framework.Main.Shell.Types;

/// <summary>
/// Keys of the modules that actions are sent to.
/// </summary>
public static class Target
{
    public const string Shell = "Main.Shell";
}
