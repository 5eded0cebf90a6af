using System.Collections.Generic;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Access.Proxy;

public interface IPhoneNumberDB
{
    /// <summary>The phone numbers of the contact or company.</summary>
    IList<PhoneNumber> ReadAll(ServerCluster.Object.Entity entity);
}
