/*
 * Loads business items for a list of ids of one entity type, dispatching to a per-type lookup and
 * dropping ids whose contact, company or category lookup returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Data;

/// <summary>
/// Reads the business items of entities, given their type and ids, through the server.
/// </summary>
public static class EntityItems
{
    /// <summary>
    /// Projects are read in a single call for all ids instead of one call per id, and their result
    /// is not filtered for nulls. Any other type, users included, yields an empty list rather than
    /// an error.
    /// </summary>
    public static IList<IEntityItem> Read(EntityType entityType, IList<Guid> ids) => entityType switch
    {
        EntityType.Contact => ids.Select(ContactDB.ContactFromContactId).Where(m => m != null).ToList<IEntityItem>(),
        EntityType.Company => ids.Select(CompanyDB.CompanyFromCompanyId).Where(m => m != null).ToList<IEntityItem>(),
        EntityType.Project => ProjectDB.ProjectsFromProjectIds(ids).ToList<IEntityItem>(),
        EntityType.Category => ids.Select(CategoryDB.Read).Where(m => m != null).Select(m => new CategoryItem(m)).ToList<IEntityItem>(),
        _ => new List<IEntityItem>()
    };
}
