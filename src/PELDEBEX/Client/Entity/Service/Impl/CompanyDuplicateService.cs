/*
 * Detects and merges duplicate companies. The base grouping links companies by company name and by
 * their email addresses, and the first company's name labels each group. Merging is handed to the
 * server's CompanyDB and then polled until it reports done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Entity.Model;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity.Service.Impl;

/// <summary>
/// 公司重复检查逻辑服务类
/// </summary>
public class CompanyDuplicateService : AbstractDuplicateService<CompanyDuplicateViewModel, CompanyItem>
{
    /// <summary>
    /// 服务端访问对象
    /// </summary>
    private readonly IClientImpl _clientImpl = ServerProvider.Server;

    protected override IList<CompanyItem> LoadAllItems()
    {
        return CompanyDB.LoadAllCompanies();
    }

    protected override string GetDistinction(CompanyItem entityItem)
    {
        return entityItem?.CompanyName;
    }

    protected override IList<string> GetEmailAddresses(CompanyItem entityItem)
    {
        // A null item or null email collection yields null, which the base class treats as an
        // empty list.
        return entityItem?.EmailAddresses?.Select(m => m.Email).ToList();
    }

    protected override void SetExtraItem(CompanyDuplicateViewModel duplicateViewModel)
    {
        if (duplicateViewModel?.EntityItems == null || duplicateViewModel.EntityItems.Count == 0) return;
        // The first item's name labels the group, even if that item's name is blank.
        duplicateViewModel.CompanyName = duplicateViewModel.EntityItems[0].CompanyName;
    }

    public override async Task MergeDuplicateItems(CompanyItem mergeToItem, IList<CompanyItem> mergeList,
        CancellationToken cancellationToken = default)
    {
        await Task.Run(() =>
        {
            // The target id is filtered out of the source ids, so a whole group, including the
            // target, can be passed in.
            Guid result = _clientImpl.CompanyDB.MergeCompanies(mergeToItem.Id,
                mergeList.Where(m => m.Id != mergeToItem.Id).Select(e => e.Id).ToList());
            int sec = 0;
            while (true)
            {
                if (_clientImpl.CompanyDB.IsMergeCompaniesDone(result)) break;
                if (cancellationToken.IsCancellationRequested) cancellationToken.ThrowIfCancellationRequested();

                // The polling delay grows 1, 2, 3, 4, 5 seconds and then stays at 5. Cancellation
                // is checked only after a not-done answer, so it throws between polls.
                if (sec < 5) sec++;

                Thread.Sleep(TimeSpan.FromSeconds(sec));
            }
        });
    }
}
