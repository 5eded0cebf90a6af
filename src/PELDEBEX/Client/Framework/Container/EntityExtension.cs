using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PELDEBEX.Client.Framework.Container;

/// <summary>
/// The custom field values of an entity, by field name.
/// </summary>
[Serializable]
public class EntityExtension
{
    [XmlIgnore]
    public Dictionary<string, object> Extensions { get; } = new Dictionary<string, object>();
}
