/*
 * Anything with an owner, given as the owning user's id.
 */
using System;

namespace PELDEBEX.Client.Framework.Business;

public interface IOwnerBase
{
    Guid OwnerId { get; }
}
