using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Client;

namespace PELDEBEX.Client.Access.Cache.Shared;

public static class CategoryDB
{
    public static CategoryLong Read(Guid categoryId) => ServerProvider.Server.CategoryDB.Read(categoryId);
}
