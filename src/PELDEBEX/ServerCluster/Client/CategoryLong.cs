using System;

namespace PELDEBEX.ServerCluster.Client;

[Serializable]
public class CategoryLong
{
    public Category.Category Category { get; set; } = new Category.Category();
}
