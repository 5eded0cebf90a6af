using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business;

public class CategoryItem : EntityItem
{
    public CategoryItem(CategoryLong categoryLong, CategoryItem parent = null) : base(EntityType.Category, categoryLong.Category.Id)
    {
        Name = categoryLong.Category.Name;
        OwnerId = categoryLong.Category.OwnerId;
        Parent = parent;
    }

    /// <summary>The parent category; null for the root ("All categories").</summary>
    public CategoryItem Parent { get; }

    /// <summary>The names from below the root down to this category, as "Customers/Retail".</summary>
    public string FullPathWithoutAllCategories =>
        Parent == null ? string.Empty : Parent.Parent == null ? Name : Parent.FullPathWithoutAllCategories + "/" + Name;
}
