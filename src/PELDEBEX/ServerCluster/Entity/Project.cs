using System;
using System.Data.SqlTypes;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Entity;

[Serializable]
public class Project : ObjectBase
{
    public Guid Id { get; set; }
    public Guid OwnerId { get; set; }
    public string Name { get; set; }
    public bool AllowEditAll { get; set; }
    public bool AllowEditStatus { get; set; }
    public bool AllowEditPercentComplete { get; set; }
    public ItemPanel AllowItemPanels { get; set; }
    public Guid TypeId { get; set; }
    public string TicketId { get; set; }

    /// <summary>The id of the project's status property; empty for no status.</summary>
    public Guid Status { get; set; }

    /// <summary>The id of the project's priority property; empty for none.</summary>
    public Guid Priority { get; set; }

    /// <summary>The database's least date means none.</summary>
    public DateTime StartDate { get; set; } = SqlDateTime.MinValue.Value;

    public DateTime DueDate { get; set; } = SqlDateTime.MinValue.Value;
    public float PercentComplete { get; set; }
    public string Comment { get; set; }
}
