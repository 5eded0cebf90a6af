using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.ServerCluster.Client;

[Serializable]
public class CategoryLong
{
    public Category.Category Category { get; set; } = new Category.Category();

    /// <summary>The users, besides the owner, the category is shared with.</summary>
    public List<Guid> SharedToUsers { get; set; } = new List<Guid>();
}
