using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business;

public class CategoryItem : EntityItem
{
    public CategoryItem(CategoryLong categoryLong) : base(EntityType.Category, categoryLong.Category.Id)
    {
        Name = categoryLong.Category.Name;
        OwnerId = categoryLong.Category.OwnerId;
    }
}
