using System;
using PELDEBEX.ServerCluster.Object;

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

    IEntityItem Clone();
}
