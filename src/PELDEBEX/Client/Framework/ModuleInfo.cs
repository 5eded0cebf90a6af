namespace PELDEBEX.Client.Framework;

/// <summary>
/// A module loaded under a key.
/// </summary>
public class ModuleInfo
{
    public ModuleInfo(string key, IModule primaryModule)
    {
        Key = key;
        PrimaryModule = primaryModule;
    }

    public string Key { get; }
    public IModule PrimaryModule { get; }
}
