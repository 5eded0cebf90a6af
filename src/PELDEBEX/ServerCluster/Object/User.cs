using System;

namespace PELDEBEX.ServerCluster.Object;

[Serializable]
public class User
{
    public Guid Id { get; set; }
    public string Name { get; set; }

    /// <summary>The user's own (system) contact.</summary>
    public Guid ContactId { get; set; }

    /// <summary>Whether the user wants participants told by email when he adds them to a project.</summary>
    public bool SendNotifyEmail { get; set; }
}
