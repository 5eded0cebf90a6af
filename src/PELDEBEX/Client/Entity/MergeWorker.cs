/*
 * Asks the server to merge a list of contacts or companies into a target and waits until the
 * server reports the merge done. It then refreshes the target in the local cache and removes the
 * merged records from it. Returns false if the worker is cancelled while waiting, and true
 * otherwise.
 */
using System.Linq;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity;

public class MergeWorker : PELDEBEX.Library.FormLibrary.AsyncWorker<System.Tuple<PELDEBEX.Client.Framework.Business.IEntityItem, System.Collections.Generic.IList<PELDEBEX.Client.Framework.Business.IEntityItem>>, bool>
{
    private readonly IClientImpl mIBaseServer;

    protected override bool _Run(System.Tuple<PELDEBEX.Client.Framework.Business.IEntityItem, System.Collections.Generic.IList<PELDEBEX.Client.Framework.Business.IEntityItem>> data)
    {
        IEntityItem itemToBeMergeInto = data.Item1;
        System.Collections.Generic.IList<IEntityItem> itemsToBeMerged = data.Item2;
        System.Guid guid = System.Guid.Empty;
        if (itemToBeMergeInto.EntityType == EntityType.Contact)
            guid = mIBaseServer.ContactDB.MergeContacts(itemToBeMergeInto.Id, itemsToBeMerged.Select(e => e.Id).ToList());
        else if (itemToBeMergeInto.EntityType == EntityType.Company)
            guid = mIBaseServer.CompanyDB.MergeCompanies(itemToBeMergeInto.Id, itemsToBeMerged.Select(e => e.Id).ToList());
        // Polling backs off by one second per round up to five, giving waits of 1, 2, 3, 4, 5, 5,
        // ... seconds. Cancellation is checked before each wait.
        int waitSeconds = 0;
        while (!(itemToBeMergeInto.EntityType == EntityType.Contact ? mIBaseServer.ContactDB.IsMergeContactsDone(guid) : itemToBeMergeInto.EntityType == EntityType.Company && mIBaseServer.CompanyDB.IsMergeCompaniesDone(guid)))
        {
            if (this.IfCancel)
                return false;
            if (waitSeconds < 5)
                ++waitSeconds;
            System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(waitSeconds));
        }
        if (itemToBeMergeInto.EntityType == EntityType.Contact)
        {
            // The target is read back from the server after the merge, so the cache holds its
            // merged state.
            ContactLong contactLong = mIBaseServer.ContactDB.Read(itemToBeMergeInto.Id);
            ContactDB.UpdateCache(this, contactLong);
        }
        else if (itemToBeMergeInto.EntityType == EntityType.Company)
        {
            CompanyLong companyLong = mIBaseServer.CompanyDB.Read(itemToBeMergeInto.Id);
            CompanyDB.UpdateCache(this, companyLong);
        }
        // Each merged record's cache entry is deleted, with the cache chosen by that record's own
        // type.
        foreach (IEntityItem mergedItem in itemsToBeMerged)
        {
            if (mergedItem.EntityType == EntityType.Contact)
                ContactDB.DeleteCache(this, mergedItem.Id);
            else if (mergedItem.EntityType == EntityType.Company)
                CompanyDB.DeleteCache(this, mergedItem.Id);
        }
        return true;
    }

    /// <summary>
    /// The server connection is taken once, when the worker is built.
    /// </summary>
    public MergeWorker()
        => mIBaseServer = ServerProvider.Server;
}
