using System;

namespace PELDEBEX.ServerCluster.Common;

/// <summary>
/// A setting the administrator allows or not, by name.
/// </summary>
[Serializable]
public class AdministrationSetting
{
    public string Name { get; set; }
    public bool IsAllowed { get; set; }
}
