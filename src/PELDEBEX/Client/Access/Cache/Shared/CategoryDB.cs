using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Client;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The client's access to categories, read through the server.
/// </summary>
public static class CategoryDB
{
    public static CategoryLong Read(Guid categoryId) => ServerProvider.Server.CategoryDB.Read(categoryId);

    /// <summary>The category with its parents up to the root; null when there is no such category.</summary>
    public static CategoryItem CategoryFromCategoryId(Guid categoryId)
    {
        CategoryLong categoryLong = ServerProvider.Server.CategoryDB.Read(categoryId);
        if (categoryLong == null) return null;
        Guid parentId = categoryLong.Category.ParentId;
        return new CategoryItem(categoryLong, parentId == Guid.Empty ? null : CategoryFromCategoryId(parentId));
    }

    /// <summary>The id of "All categories", the root every category hangs under.</summary>
    public static Guid GetRootCategoryId() => ServerProvider.Server.CategoryDB.GetRootCategoryId();

    public static CategoryItem GetCategoryRoot() => CategoryFromCategoryId(GetRootCategoryId());
}
