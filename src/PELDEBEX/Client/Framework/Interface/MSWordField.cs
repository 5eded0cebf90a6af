using System;

namespace PELDEBEX.Client.Framework.Interface;

/// <summary>
/// A merge field letters may hold: its id and the name it has in the template.
/// </summary>
[Serializable]
public class MSWordField
{
    public Guid Id { get; set; }
    public string FieldName { get; set; }
}
