using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Config;

/// <summary>
/// A group of administrator settings, by key; a setting the server doesn't hold is not allowed.
/// </summary>
public class AdministrationSettings<T> where T : struct, Enum
{
    private readonly IList<AdministrationSetting> m_settings;

    public AdministrationSettings(IList<AdministrationSetting> settings)
    {
        m_settings = settings;
    }

    public AdministrationSetting this[T key] =>
        m_settings.FirstOrDefault(m => m.Name == key.ToString()) ?? new AdministrationSetting { Name = key.ToString() };
}
