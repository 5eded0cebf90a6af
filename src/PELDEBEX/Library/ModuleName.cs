namespace PELDEBEX.Library;

/// <summary>
/// Keys the modules are loaded under.
/// </summary>
public static class ModuleName
{
    public const string Entity = "Main.BusinessPanel.Modules.ctrlBusinessPanel";
}
