using System;

namespace PELDEBEX.ServerCluster.Object;

/// <summary>
/// What every stored object shares.
/// </summary>
[Serializable]
public abstract class ObjectBase
{
    /// <summary>True once the object is deleted (it stays stored, hidden from lists).</summary>
    public bool IsRemoved { get; set; }
}
