using System;

namespace PELDEBEX.ServerCluster.Object;

[Serializable]
public class User
{
    public Guid Id { get; set; }
    public string Name { get; set; }

    /// <summary>The user's own (system) contact.</summary>
    public Guid ContactId { get; set; }
}
