using System;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace PELDEBEX.Client.Entity.Tests;

public class MergeTests
{
    [Fact]
    public void BatchMergeMovesOwnSameNameContactsIntoTheOneAnotherUserOwns()
    {
        var server = Ui.Login();
        using (var ui = new Ui().Answer(DialogResult.OK))
            Assert.True(new MergeBatchWorker().Run(Tuple.Create(EntityType.Contact, true), false, false, null));

        var bens = server.Data.Contacts.Where(m => m.Contact.FirstName == "Ben").ToList();
        Assert.Equal(server.Data.Users[1].Id, Assert.Single(bens).Contact.OwnerId);
        Assert.Contains(server.Data.Relations, m => m.LeftId == bens[0].Contact.Id && m.RelationType == EntityRelationType.Work);
    }
}
