using PELDEBEX.Client.Framework.Container;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PELDEBEX.ServerCluster.Util;

namespace PELDEBEX.Client.Framework.Container;

/// <summary>
/// An item's custom field values, by field name.
/// </summary>
[Serializable]
public class ExtensionData
{
    [XmlIgnore]
    public Dictionary<string, object> Extensions { get; set; } = new Dictionary<string, object>();

    /// <summary><see cref="Extensions"/> as a list, for XML.</summary>
    public ExtensionValue[] Values
    {
        get => Extensions.Select(m => new ExtensionValue { Name = m.Key, Value = Convert.ToString(m.Value) }).ToArray();
        set => Extensions = value.ToDictionary(m => m.Name, m => (object)m.Value);
    }
}
