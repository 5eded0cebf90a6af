/*
 * Keeps a process-wide dictionary of company items keyed by id, and every access locks it.
 * LoadAllCompanies refills the dictionary from the server's full list. CompanyFromCompanyId fills
 * it one id at a time on a miss. UpdateCache and DeleteCache keep entries in step after changes.
 * Read and CompaniesFromEntity always go to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The client's cache of companies, read through the server.
/// </summary>
public static class CompanyDB
{
    /// <summary>
    /// Shared by all callers and locked on itself.
    /// </summary>
    private static readonly Dictionary<Guid, CompanyItem> m_items = new Dictionary<Guid, CompanyItem>();

    public static IList<CompanyItem> LoadAllCompanies()
    {
        lock (m_items)
        {
            // Cleared first so companies gone from the server don't stay cached.
            m_items.Clear();
            foreach (CompanyLong companyLong in ServerProvider.Server.CompanyDB.LoadAll())
                m_items[companyLong.Company.Id] = new CompanyItem(companyLong);
            // Returns a new list, so callers can't change the dictionary through it.
            return m_items.Values.ToList();
        }
    }

    public static CompanyLong Read(Guid companyId) => ServerProvider.Server.CompanyDB.Read(companyId);

    public static CompanyItem CompanyFromCompanyId(Guid companyId)
    {
        lock (m_items)
        {
            // On a miss the company is read from the server and stored. A hit returns the stored
            // item even if the server has changed it since.
            if (!m_items.TryGetValue(companyId, out CompanyItem item)) m_items[companyId] = item = new CompanyItem(Read(companyId));
            return item;
        }
    }
    /// <summary>The companies related to the item by the relation.</summary>
    public static CompanyItem[] CompaniesFromEntity(IEntityItem item, EntityRelationType relationType) =>
        ServerProvider.Server.CompanyDB.CompaniesFromEntity(item.Entity, relationType).Select(m => new CompanyItem(m)).ToArray();

    public static void UpdateCache(object sender, CompanyLong companyLong)
    {
        lock (m_items) m_items[companyLong.Company.Id] = new CompanyItem(companyLong);
    }

    /// <summary>
    /// Removing an id that isn't cached does nothing.
    /// </summary>
    public static void DeleteCache(object sender, Guid companyId)
    {
        lock (m_items) m_items.Remove(companyId);
    }
}
