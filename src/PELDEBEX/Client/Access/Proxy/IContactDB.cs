using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Proxy;

public interface IContactDB
{
    ContactLong Read(Guid contactId);
    IList<ContactLong> LoadAll();

    /// <summary>Starts merging the contacts into the kept one; the id reports when it is done.</summary>
    Guid MergeContacts(Guid mergeToId, IList<Guid> mergeIds);
    bool IsMergeContactsDone(Guid mergeId);

    /// <summary>The own (system) contact of the session's user.</summary>
    Guid GetOwnedSystemContactId();
}
