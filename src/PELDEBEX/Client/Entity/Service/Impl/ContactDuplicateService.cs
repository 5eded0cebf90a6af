/*
 * Detects and merges duplicate contacts. A contact's full name, used only when both first and last
 * names are present, and its email addresses link it to others. Each group is labelled with the
 * most complete name found among its items. Items load from the static ContactDB, while merging
 * goes through the injected IContactDB and is polled until done.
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
/// 联系人重复检查逻辑服务类
/// </summary>
public class ContactDuplicateService : AbstractDuplicateService<ContactDuplicateViewModel, ContactItem>
{
    /// <summary>
    /// 联系人数据库对象
    /// </summary>
    private readonly IContactDB _contactDB;

    public ContactDuplicateService(IContactDB contactDB)
    {
        _contactDB = contactDB;
    }

    protected override IList<ContactItem> LoadAllItems()
    {
        return ContactDB.LoadAllContacts();
    }

    protected override string GetDistinction(ContactItem entityItem)
    {
        if (entityItem == null) return null;
        //获取姓名
        if (string.IsNullOrWhiteSpace(entityItem.FirstName) || string.IsNullOrWhiteSpace(entityItem.LastName))
            return null;
        // Both names are required, so a contact with only one name can match only by email. Trim
        // strips only the outer ends: " Ann" and "Lee" give "Ann Lee", but "Ann " and "Lee" give
        // "Ann  Lee" with two spaces, which does not match "Ann Lee".
        string name = entityItem.FirstName + " " + entityItem.LastName;
        return name.Trim();
    }

    protected override IList<string> GetEmailAddresses(ContactItem entityItem)
    {
        return entityItem?.EmailAddresses?.Select(m => m.Email).ToList();
    }

    protected override void SetExtraItem(ContactDuplicateViewModel duplicateViewModel)
    {
        if (duplicateViewModel?.EntityItems == null || duplicateViewModel.EntityItems.Count == 0) return;
        // The label prefers an item with both names, then one with a first name, then one with a
        // last name; if none qualifies, both labels stay null.
        ContactItem contactItem =
            duplicateViewModel.EntityItems.FirstOrDefault(m => !string.IsNullOrWhiteSpace(m.FirstName)
                                                               && !string.IsNullOrWhiteSpace(m.LastName));
        contactItem ??= duplicateViewModel.EntityItems.FirstOrDefault(m => !string.IsNullOrWhiteSpace(m.FirstName));
        contactItem ??= duplicateViewModel.EntityItems.FirstOrDefault(m => !string.IsNullOrWhiteSpace(m.LastName));
        duplicateViewModel.FirstName = contactItem?.FirstName;
        duplicateViewModel.LastName = contactItem?.LastName;
    }

    public override async Task MergeDuplicateItems(ContactItem mergeToItem, IList<ContactItem> mergeList,
        CancellationToken cancellationToken = default)
    {
        // The token is also passed to Task.Run, so a token already cancelled before the task
        // starts stops the merge from being requested at all.
        await Task.Run(() =>
        {
            Guid result = _contactDB.MergeContacts(mergeToItem.Id,
                mergeList.Where(m => m.Id != mergeToItem.Id).Select(e => e.Id).ToList());
            int sec = 0;
            while (true)
            {
                if (_contactDB.IsMergeContactsDone(result)) break;
                if (cancellationToken.IsCancellationRequested) cancellationToken.ThrowIfCancellationRequested();

                // The backoff is 1, 2, 3, 4 and then 5 seconds between completion checks.
                if (sec < 5) sec++;

                Thread.Sleep(TimeSpan.FromSeconds(sec));
            }
        }, cancellationToken);
    }
}
