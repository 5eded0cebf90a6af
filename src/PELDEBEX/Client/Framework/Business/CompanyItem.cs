/*
 * Builds a company business item from the server's full company record, copying its name,
 * ownership and web fields and choosing one email address and one post address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Framework.Business;

public class CompanyItem : EntityItem
{
    public CompanyItem(Guid id) : base(EntityType.Company, id)
    {
    }

    public CompanyItem(CompanyLong companyLong) : this(companyLong.Company.Id)
    {
        Company company = companyLong.Company;
        Name = company.CompanyName;
        OwnerId = company.OwnerId;
        IfSystem = company.IfSystem;
        DateAdded = company.DateAdded;
        EmailAddresses = companyLong.EmailAddresses;
        // The default-flagged address wins, else the first one; with no addresses at all,
        // EmailAddress stays null.
        EmailAddress = EmailAddresses.FirstOrDefault(m => m.IsDefault)?.Email ?? EmailAddresses.FirstOrDefault()?.Email;
        // The last fallback keeps the empty PostAddress from EntityItem's initializer, so having
        // no post addresses still leaves a non-null value.
        PostAddress = companyLong.PostAddresses.FirstOrDefault(m => m.IsDefault) ?? companyLong.PostAddresses.FirstOrDefault() ?? PostAddress;
        Website = company.Homepage;
        Facebook = company.Facebook;
        Twitter = company.Twitter;
        LinkedIn = company.LinkedIn;
    }

    public string CompanyName => Name;
    public IList<EmailAddress> EmailAddresses { get; set; } = new List<EmailAddress>();
}
