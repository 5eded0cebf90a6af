using System.Collections.Generic;

namespace PELDEBEX.Client.Framework;

/// <summary>
/// The modules loaded in the client, by key.
/// </summary>
public class ModuleInfoCollection
{
    private static readonly ModuleInfoCollection m_instance = new ModuleInfoCollection();
    private readonly Dictionary<string, ModuleInfo> m_modules = new Dictionary<string, ModuleInfo>();

    public static ModuleInfoCollection InstanceOf() => m_instance;

    /// <summary>The module under the key; where none is loaded, an entry without a primary module.</summary>
    public ModuleInfo this[string key]
    {
        get
        {
            lock (m_modules) return m_modules.TryGetValue(key, out ModuleInfo info) ? info : new ModuleInfo(key, null);
        }
    }

    /// <summary>Loads the module under the key; <paramref name="create"/> makes more modules of its kind.</summary>
    public void Register(string key, IModule module, System.Func<System.EventArgs, IModule> create = null)
    {
        lock (m_modules) m_modules[key] = new ModuleInfo(key, module, create);
    }

    public void Unregister(string key)
    {
        lock (m_modules) m_modules.Remove(key);
    }
}
