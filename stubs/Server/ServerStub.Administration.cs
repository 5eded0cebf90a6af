// Stand-in for the PELDEBEX server: the administrator's settings and the categories.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Stubs.Server;

public partial class ServerStub : IAdministrationDB, ICategoryDB
{
    IList<AdministrationSetting> IAdministrationDB.LoadSettings()
    {
        lock (Data) return Data.Settings.ToList();
    }

    CategoryLong ICategoryDB.Read(Guid categoryId)
    {
        lock (Data) return Data.Categories.FirstOrDefault(m => m.Category.Id == categoryId);
    }

    Guid ICategoryDB.GetRootCategoryId()
    {
        lock (Data) return Data.Categories.First(m => m.Category.ParentId == Guid.Empty).Category.Id;
    }
}
