/*
 * Base for the business items: it fixes the type and id at construction and holds the settable
 * fields that subclasses fill from server records.
 */
using System;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Framework.Business;

/// <summary>
/// What every business item shares: its entity, owner and name.
/// </summary>
public abstract class EntityItem : IEntityItem, IOwnerBase
{
    protected EntityItem(EntityType entityType, Guid id)
    {
        EntityType = entityType;
        Id = id;
    }

    public Guid Id { get; }
    public EntityType EntityType { get; }
    public virtual string Name { get; set; }
    public bool IfSystem { get; set; }
    public string EmailAddress { get; set; }
    public Guid OwnerId { get; set; }
    public DateTime DateAdded { get; set; }
    /// <summary>
    /// A new Entity is built from the type and id on each read.
    /// </summary>
    public ServerCluster.Object.Entity Entity => new ServerCluster.Object.Entity(EntityType, Id);
    public Guid SystemId { get; set; }
    public string Website { get; set; }
    public string Facebook { get; set; }
    public string Twitter { get; set; }
    public string LinkedIn { get; set; }
    /// <summary>
    /// Starts as an empty PostAddress so subclasses can fall back to it.
    /// </summary>
    public PostAddress PostAddress { get; set; } = new PostAddress();

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares PostAddress and any list fields with the
    /// original.
    /// </summary>
    public IEntityItem Clone() => (IEntityItem)MemberwiseClone();

    public override string ToString() => Name;
}
