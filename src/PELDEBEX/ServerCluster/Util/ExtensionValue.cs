using System;

namespace PELDEBEX.ServerCluster.Util;

/// <summary>
/// One custom field value, as XML holds it.
/// </summary>
[Serializable]
public class ExtensionValue
{
    public string Name { get; set; }
    public string Value { get; set; }
}
