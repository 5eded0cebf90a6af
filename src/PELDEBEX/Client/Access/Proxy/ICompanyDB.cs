using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Proxy;

public interface ICompanyDB
{
    CompanyLong Read(Guid companyId);
    IList<CompanyLong> LoadAll();

    /// <summary>Starts merging the companies into the kept one; the id reports when it is done.</summary>
    Guid MergeCompanies(Guid mergeToId, IList<Guid> mergeIds);
    bool IsMergeCompaniesDone(Guid mergeId);

    /// <summary>The companies related to the entity by the relation.</summary>
    IList<CompanyLong> CompaniesFromEntity(ServerCluster.Object.Entity entity, EntityRelationType relationType);
}
