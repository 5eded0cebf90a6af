using System.Collections.Generic;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The email addresses of contacts and companies, read through the server.
/// </summary>
public static class EmailAddressDB
{
    public static IList<EmailAddress> ReadAll(ServerCluster.Object.Entity entity) => entity.EntityType switch
    {
        EntityType.Contact => ContactDB.Read(entity.Id).EmailAddresses,
        EntityType.Company => CompanyDB.Read(entity.Id).EmailAddresses,
        _ => new List<EmailAddress>()
    };
}
