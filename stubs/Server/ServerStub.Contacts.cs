// Stand-in for the PELDEBEX server: the contact and company tables.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Stubs.Server;

public partial class ServerStub : IContactDB, ICompanyDB, IPhoneNumberDB
{
    IList<PhoneNumber> IPhoneNumberDB.ReadAll(Entity entity)
    {
        lock (Data)
            return entity.EntityType == EntityType.Contact ? Data.Contacts.FirstOrDefault(m => m.Contact.Id == entity.Id)?.PhoneNumbers.ToList() ?? new List<PhoneNumber>()
                : Data.Companies.FirstOrDefault(m => m.Company.Id == entity.Id)?.PhoneNumbers.ToList() ?? new List<PhoneNumber>();
    }

    ContactLong IContactDB.Read(Guid contactId) => Data.Contacts.FirstOrDefault(m => m.Contact.Id == contactId);

    IList<ContactLong> IContactDB.LoadAll() => Data.Contacts.ToList();

    Guid IContactDB.MergeContacts(Guid mergeToId, IList<Guid> mergeIds) =>
        Merge(EntityType.Contact, mergeToId, mergeIds, id => Data.Contacts.RemoveAll(m => m.Contact.Id == id));

    bool IContactDB.IsMergeContactsDone(Guid mergeId) => m_doneMerges.Contains(mergeId);

    /// <summary>The session's user is the one the client logged in as: the stand-in runs in the client's process.</summary>
    Guid IContactDB.GetOwnedSystemContactId() => Data.Users.First(m => m.Id == Global.LoginUserId).ContactId;

    CompanyLong ICompanyDB.Read(Guid companyId) => Data.Companies.FirstOrDefault(m => m.Company.Id == companyId);

    IList<CompanyLong> ICompanyDB.LoadAll() => Data.Companies.ToList();

    Guid ICompanyDB.MergeCompanies(Guid mergeToId, IList<Guid> mergeIds) =>
        Merge(EntityType.Company, mergeToId, mergeIds, id => Data.Companies.RemoveAll(m => m.Company.Id == id));

    bool ICompanyDB.IsMergeCompaniesDone(Guid mergeId) => m_doneMerges.Contains(mergeId);

    IList<CompanyLong> ICompanyDB.CompaniesFromEntity(Entity entity, EntityRelationType relationType) =>
        Data.Relations.Where(m => m.RelationType == relationType)
            .Select(m => m.LeftType == entity.EntityType && m.LeftId == entity.Id && m.RightType == EntityType.Company ? m.RightId
                : m.RightType == entity.EntityType && m.RightId == entity.Id && m.LeftType == EntityType.Company ? m.LeftId : Guid.Empty)
            .Distinct().Select(id => Data.Companies.FirstOrDefault(m => m.Company.Id == id)).Where(m => m != null).ToList();
}
