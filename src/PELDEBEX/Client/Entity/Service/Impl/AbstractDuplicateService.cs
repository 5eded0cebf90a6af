/*
 * Groups entity items into duplicate sets, treating a shared distinction name or a shared email
 * address (both compared case-insensitively) as a link, so links chain into one group even through
 * intermediate items. Subclasses supply the items, the name, the email list, the extra view-model
 * data and the merge operation. FindDuplicateItems loads the items on a pool thread and runs the
 * internal grouping pass. It then wraps each group of two or more in a new view model and hands it
 * to SetExtraItem. Grouping is one pass over a union-find table of Guid group ids, then a pass
 * that collects items by their resolved root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PELDEBEX.Client.Entity.Model;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity.Service.Impl;

/// <summary>
/// The new() constraint lets the base class create one view model per duplicate group inside
/// FindDuplicateItems.
/// </summary>
public abstract class AbstractDuplicateService<TDuplicateViewModel, TEntityItem> : IDuplicateService<TDuplicateViewModel, TEntityItem>
    where TDuplicateViewModel : DuplicateViewModel<TEntityItem>, new()
    where TEntityItem : IEntityItem
{
    /// <summary>
    /// 加载所有的实体对象
    /// </summary>
    /// <returns></returns>
    protected abstract IList<TEntityItem> LoadAllItems();

    /// <summary>
    /// 获取实体对象的区分名(重复对比的Key)
    /// </summary>
    /// <param name="entityItem"></param>
    /// <returns></returns>
    protected abstract string GetDistinction(TEntityItem entityItem);

    /// <summary>
    /// 获取实体对象的邮箱地址列表
    /// </summary>
    /// <param name="entityItem"></param>
    /// <returns></returns>
    protected abstract IList<string> GetEmailAddresses(TEntityItem entityItem);

    /// <summary>
    /// 设置额外的对象
    /// </summary>
    /// <param name="duplicateItem"></param>
    protected abstract void SetExtraItem(TDuplicateViewModel duplicateItem);

    /// <summary>
    /// 合并其他重复项
    /// </summary>
    /// <param name="mergeToItem">合并到的目标项</param>
    /// <param name="mergeList">合并列表</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns></returns>
    public abstract Task MergeDuplicateItems(TEntityItem mergeToItem, IList<TEntityItem> mergeList,
        CancellationToken cancellationToken = default);

    #region 重复项目列表

    /// <summary>
    /// 查找重复项目
    /// </summary>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns></returns>
    public virtual async Task<IList<TDuplicateViewModel>> FindDuplicateItems(
        CancellationToken cancellationToken = default)
    {
        // Loading and grouping run on a pool thread; cancellation is observed only by the explicit
        // checks inside the work.
        return await Task.Run(() =>
        {
            IList<TDuplicateViewModel> result = new List<TDuplicateViewModel>();
            IList<TEntityItem> itemList = LoadAllItems();
            if (cancellationToken.IsCancellationRequested) cancellationToken.ThrowIfCancellationRequested();

            //没有列表就滚回
            if (itemList == null || itemList.Count == 0) return result;

            //查找重复项目
            IList<IList<TEntityItem>> duplicateItems = FindDuplicateItems(itemList, cancellationToken);
            foreach (IList<TEntityItem> duplicateItemList in duplicateItems)
            {
                // A group of one is an item with no name or email match; the grouping pass returns
                // these too, and they are dropped here.
                if (duplicateItemList.Count <= 1) continue;

                TDuplicateViewModel viewModel = new TDuplicateViewModel();
                // Key is left empty; a group is described by its EntityItems and by whatever
                // SetExtraItem adds.
                viewModel.Key = "";
                viewModel.EntityItems = duplicateItemList;
                SetExtraItem(viewModel);
                result.Add(viewModel);
            }

            return result;
        });
    }

    /// <summary>
    /// 执行重复项检测
    /// </summary>
    /// <param name="itemList">完整列表</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>按分组</returns>
    internal IList<IList<TEntityItem>> FindDuplicateItems(IList<TEntityItem> itemList,
        CancellationToken cancellationToken = default)
    {
        // nameMap and emailMap point each seen name or email at the group id it last got, which
        // may since have been merged away. parentMap is the union-find table, where a root maps to
        // itself. itemMap keeps each item's group id from when it was processed.
        IDictionary<string, Guid> nameMap = new Dictionary<string, Guid>(StringComparer.InvariantCultureIgnoreCase);
        IDictionary<string, Guid> emailMap = new Dictionary<string, Guid>(StringComparer.InvariantCultureIgnoreCase);
        IDictionary<Guid, Guid> parentMap = new Dictionary<Guid, Guid>();
        IDictionary<Guid, Guid> itemMap = new Dictionary<Guid, Guid>();

        ////构建相似度
        foreach (TEntityItem currentItem in itemList)
        {
            // System items never enter the maps, so they neither match other items nor appear in
            // any group.
            if (currentItem.IfSystem) continue;

            if (cancellationToken.IsCancellationRequested) cancellationToken.ThrowIfCancellationRequested();

            string currentName = GetDistinction(currentItem);
            // A null email list is treated as empty, so the item can still match by name.
            IList<string> currentEmailArray = GetEmailAddresses(currentItem) ?? new List<string>();
            ISet<Guid> matchParentSet = new HashSet<Guid>();
            //遍历邮箱list
            foreach (string currentEmail in currentEmailArray)
            {
                if (string.IsNullOrWhiteSpace(currentEmail) || !emailMap.TryGetValue(currentEmail, out Guid parent))
                    continue;
                // Ids are resolved to their root, so two emails whose groups were already merged
                // count as a single match.
                matchParentSet.Add(FindGroupParent(parentMap, parent));
            }

            //查到名称
            if (!string.IsNullOrWhiteSpace(currentName) && nameMap.TryGetValue(currentName, out Guid nameParent))
                matchParentSet.Add(FindGroupParent(parentMap, nameParent));

            //找到重复项
            if (matchParentSet.Count > 1)
            {
                // The item bridges several groups, so a fresh root is made and every matched root
                // is pointed at it. Example: A{N1, e1} gets G1 and B{N2, e2} gets G2. C{N2, e1}
                // matches both, so G1 and G2 now point at G3, and A, B and C end up in one group.
                Guid newParent = Guid.NewGuid();
                parentMap[newParent] = newParent;
                foreach (Guid index in matchParentSet)
                    parentMap[index] = newParent;
                // The name and emails move to the new root; entries still holding older ids
                // resolve to it through parentMap.
                if (!string.IsNullOrWhiteSpace(currentName)) nameMap[currentName] = newParent;
                foreach (string currentEmail in currentEmailArray)
                {
                    if (string.IsNullOrWhiteSpace(currentEmail)) continue;
                    emailMap[currentEmail] = newParent;
                }

                itemMap[currentItem.Id] = newParent;
            }
            else if (matchParentSet.Count == 1)
            {
                // The set holds exactly one root here, and the item joins that group.
                Guid matchParent = matchParentSet.FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(currentName)) nameMap[currentName] = matchParent;
                foreach (string currentEmail in currentEmailArray)
                {
                    if (string.IsNullOrWhiteSpace(currentEmail)) continue;
                    emailMap[currentEmail] = matchParent;
                }

                itemMap[currentItem.Id] = matchParent;
            }
            else
            {
                // No name or email matched, so the item starts a new group whose root is itself.
                Guid newParent = Guid.NewGuid();
                parentMap[newParent] = newParent;
                if (!string.IsNullOrWhiteSpace(currentName)) nameMap[currentName] = newParent;
                foreach (string currentEmail in currentEmailArray)
                {
                    if (string.IsNullOrWhiteSpace(currentEmail)) continue;
                    emailMap[currentEmail] = newParent;
                }

                itemMap[currentItem.Id] = newParent;
            }
        }

        IDictionary<Guid, IList<TEntityItem>> groupMap = new Dictionary<Guid, IList<TEntityItem>>();
        foreach (TEntityItem item in itemList)
        {
            // Only system items lack an itemMap entry, so this skips them.
            if (!itemMap.TryGetValue(item.Id, out Guid group)) continue;

            // The root is resolved now because the item's group may have been merged after the
            // item was processed.
            Guid root = FindGroupParent(parentMap, group);
            if (!groupMap.TryGetValue(root, out IList<TEntityItem> groupItems))
            {
                groupItems = new List<TEntityItem>();
                groupMap[root] = groupItems;
            }

            groupItems.Add(item);
        }

        // Singleton groups are included here. Items inside a group keep their itemList order.
        return groupMap.Values.ToList();
    }

    /// <summary>
    /// 并查表获取根节点
    /// </summary>
    /// <param name="map">并查表</param>
    /// <param name="uid">当前节点</param>
    /// <returns>并查表根节点</returns>
    private Guid FindGroupParent(IDictionary<Guid, Guid> map, Guid uid)
    {
        // Follows parent links until an id maps to itself. Every id passed in was added to the map
        // when its group was created, so the lookup finds it.
        while (true)
        {
            Guid p = map[uid];
            if (p == uid) return p;
            uid = p;
        }
    }

    #endregion
}
