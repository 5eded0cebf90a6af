using System;
using PELDEBEX.ServerCluster.Client;

namespace PELDEBEX.Client.Access.Proxy;

public interface ICategoryDB
{
    CategoryLong Read(Guid categoryId);

    /// <summary>The id of the root category ("All categories").</summary>
    Guid GetRootCategoryId();
}
