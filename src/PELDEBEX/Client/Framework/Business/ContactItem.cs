/*
 * Builds a contact business item from the server's full contact record, keeping the first and last
 * names separate and choosing the default email and post address the same way the company item
 * does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Framework.Business;

public class ContactItem : EntityItem
{
    public ContactItem(Guid id) : base(EntityType.Contact, id)
    {
    }

    public ContactItem(ContactLong contactLong) : this(contactLong.Contact.Id)
    {
        Contact contact = contactLong.Contact;
        FirstName = contact.FirstName;
        LastName = contact.LastName;
        OwnerId = contact.OwnerId;
        IfSystem = contact.IfSystem;
        // Only system contacts get a SystemId, and it is their own id; other contacts keep
        // Guid.Empty.
        SystemId = contact.IfSystem ? contact.Id : Guid.Empty;
        DateAdded = contact.DateAdded;
        EmailAddresses = contactLong.EmailAddresses;
        EmailAddress = EmailAddresses.FirstOrDefault(m => m.IsDefault)?.Email ?? EmailAddresses.FirstOrDefault()?.Email;
        PostAddress = contactLong.PostAddresses.FirstOrDefault(m => m.IsDefault) ?? contactLong.PostAddresses.FirstOrDefault() ?? PostAddress;
        Website = contact.Homepage;
        Facebook = contact.Facebook;
        Twitter = contact.Twitter;
        LinkedIn = contact.LinkedIn;
    }

    public string FirstName { get; set; }
    public string LastName { get; set; }
    public IList<EmailAddress> EmailAddresses { get; set; } = new List<EmailAddress>();

    public override string Name
    {
        // An explicitly set Name wins; otherwise the name is built from its parts, e.g. first
        // "Ann" and last null gives "Ann ", trimmed to "Ann". Setting Name to null brings back the
        // built name.
        get => base.Name ?? $"{FirstName} {LastName}".Trim();
        set => base.Name = value;
    }
}
