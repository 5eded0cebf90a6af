using System;

namespace PELDEBEX.Client.Framework;

/// <summary>
/// A module loaded under a key.
/// </summary>
public class ModuleInfo
{
    private readonly Func<System.EventArgs, IModule> m_create;

    public ModuleInfo(string key, IModule primaryModule, Func<System.EventArgs, IModule> create = null)
    {
        Key = key;
        PrimaryModule = primaryModule;
        m_create = create;
    }

    public string Key { get; }

    /// <summary>The module the actions sent under the key go to.</summary>
    public IModule PrimaryModule { get; private set; }

    /// <summary>Creates another module of the kind with the load options; <paramref name="primary"/> makes it the one answering actions.</summary>
    public IModule CreateModule(System.EventArgs loadOptions, bool primary)
    {
        IModule module = m_create(loadOptions);
        if (primary) PrimaryModule = module;
        return module;
    }
}
