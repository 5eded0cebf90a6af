/*
 * Tests the contact and company duplicate services against an in-memory ServerStub. Each test
 * fills the stub, connects it through the static ServerProvider, and then asks its service for
 * duplicate groups. The second test also merges a group and inspects the stub's tables afterwards.
 * Both tests replace the one connected server, so parallel runs are turned off for the whole
 * assembly.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Entity.Service.Impl;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.Stubs.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELDEBEX.Client.Entity.Tests;

public class DuplicateServiceTests
{
    /// <summary>
    /// An email, when given, becomes the contact's only address and is marked default. Without one
    /// the list is empty, not null.
    /// </summary>
    private static ContactLong Contact(int id, string first, string last, string email = null, bool system = false) => new ContactLong
    {
        Contact = new ServerCluster.Object.Contact { Id = Id(id), FirstName = first, LastName = last, IfSystem = system },
        EmailAddresses = email == null ? new() : new() { new EmailAddress { Email = email, IsDefault = true } }
    };

    /// <summary>
    /// The int fills the Guid's first field and the remaining bytes stay zero. Guids compare that
    /// field first, so Id(1) sorts before Id(2), which the ordered comparison below relies on.
    /// </summary>
    private static Guid Id(int id) => new Guid(id, 0, 0, new byte[8]);

    /// <summary>
    /// Expects one group of contacts 1 to 3. Contacts 1 and 2 share a name up to case, and 2 and 3
    /// share an email up to case, so 1 and 3 are joined through 2. The system contact 4, the empty
    /// or null names of 5 and 6, and the unmatched 7 are expected to stay out.
    /// </summary>
    [UiFact]
    public async Task ContactsSharingANameOrAnEmailFormOneGroup()
    {
        var seed = new Seed();
        seed.Contacts.AddRange(new[]
        {
            Contact(1, "Anna", "Berg"), Contact(2, "anna", "BERG", "a@x.example"), Contact(3, "Ann", "B", "A@X.example"),
            Contact(4, "Anna", "Berg", system: true), Contact(5, "", null), Contact(6, null, null), Contact(7, "Lone", "Wolf", "l@w.example")
        });
        ServerProvider.Connect(new ServerStub(seed));

        var groups = await new ContactDuplicateService(ServerProvider.Server.ContactDB).FindDuplicateItems();

        var group = Assert.Single(groups);
        Assert.Equal(new[] { Id(1), Id(2), Id(3) }, group.EntityItems.Select(m => m.Id).OrderBy(m => m));
        // The expected first name is spelled as contact 1 has it, although contact 2 writes it in
        // lower case.
        Assert.Equal("Anna", group.FirstName);
    }

    [UiFact]
    public async Task MergingAGroupLeavesTheKeptCompanyWithTheRelations()
    {
        // Reads Seed.xml from beside the test assembly, so that file decides the data. The test
        // expects it to hold exactly one group of two duplicate companies, one of them named "Acme
        // Ltd".
        var server = ServerStub.FromSeedFile();
        ServerProvider.Connect(server);
        var service = new CompanyDuplicateService();

        var group = Assert.Single(await service.FindDuplicateItems());
        Assert.Equal(2, group.EntityItemNum);
        CompanyItem kept = group.EntityItems.First(m => m.CompanyName == "Acme Ltd");
        // The kept item is passed inside the list of items to merge, not apart from it.
        await service.MergeDuplicateItems(kept, group.EntityItems);

        // After the merge no group is left, and exactly one company with that name in any case
        // remains. A Work relation still has the kept company on its right, the side where a
        // contact's link to a company keeps the company.
        Assert.Empty(await service.FindDuplicateItems());
        Assert.Single(server.Data.Companies, m => m.Company.CompanyName.Equals("acme ltd", StringComparison.OrdinalIgnoreCase));
        Assert.Contains(server.Data.Relations, m => m.RightId == kept.Id && m.RelationType == EntityRelationType.Work);
    }
}
