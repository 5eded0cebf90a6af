using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.ServerCluster.Object;

[Serializable]
public class ContactLong
{
    public Contact Contact { get; set; } = new Contact();
    public List<EmailAddress> EmailAddresses { get; set; } = new List<EmailAddress>();
}
