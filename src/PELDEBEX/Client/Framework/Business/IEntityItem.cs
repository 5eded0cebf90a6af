using System;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Framework.Business;

/// <summary>
/// An item the business panel lists: a contact, company, project, category...
/// </summary>
public interface IEntityItem : IOwnerBase
{
    Guid Id { get; }
    EntityType EntityType { get; }
    string Name { get; }
    bool IfSystem { get; }
    string EmailAddress { get; }
    ServerCluster.Object.Entity Entity { get; }

    /// <summary>The contact that stands for a system item (a user or a user's own contact).</summary>
    Guid SystemId { get; }

    /// <summary>The web addresses the item gives, as entered.</summary>
    string Website { get; }
    string Facebook { get; }
    string Twitter { get; }
    string LinkedIn { get; }

    /// <summary>The item's default post address; empty for none.</summary>
    PostAddress PostAddress { get; }

    IEntityItem Clone();
}
