/*
 * Covers the duplicate managers, the merge dialog and the batch merge worker against the server
 * stub, driving forms through scripted Ui steps and checking contacts and relations afterwards.
 * AllControls walks the whole control tree, so toolbar buttons, grids and radio buttons are found
 * at any depth. Loaded is passed along with the steps that act on a duplicate list once its grid
 * has rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;
using Xunit;

namespace PELDEBEX.Client.Entity.Tests;

public class MergeTests
{
    /// <summary>
    /// Owner id of the contact owned by another user, which merges are expected to keep.
    /// </summary>
    private static readonly Guid Eva = new Guid("00000000-0000-0000-0000-000000000002");

    /// <summary>
    /// First toolbar item whose text equals the caption exactly; throws if there is none.
    /// </summary>
    private static ToolStripItem Button(Form form, string caption) =>
        AllControls(form).OfType<ToolStrip>().SelectMany(m => m.Items.Cast<ToolStripItem>()).First(m => m.Text == caption);

    /// <summary>
    /// Depth-first walk in which each control comes before its own descendants.
    /// </summary>
    private static IEnumerable<Control> AllControls(Control parent) => parent.Controls.Cast<Control>().SelectMany(m => AllControls(m).Prepend(m));

    private static bool Loaded(Form form) => AllControls(form).OfType<DataGridView>().Any(m => m.RowCount > 0);

    private static FrmMerge MergeForm(params Guid[] contactIds)
    {
        var frm = new FrmMerge();
        // Each id is read from the shared cache and wrapped as a contact item before loading.
        frm.LoadMergeList(contactIds.Select(id => (IEntityItem)new ContactItem(Access.Cache.Shared.ContactDB.Read(id))).ToList());
        return frm;
    }

    private static void Keep(Form form, Guid id)
    {
        // Checks only the radio whose tagged item has the id; Guid.Empty checks none, which the
        // no-choice case relies on.
        foreach (RadioButton radio in AllControls(form).OfType<RadioButton>())
            radio.Checked = ((IEntityItem)radio.Tag).Id == id;
        Ui.Click(form, "m_OKButton");
    }

    [UiFact]
    public void DuplicateManagerMergesEveryGroupIntoOneItem()
    {
        var server = Ui.Login();
        using (var ui = new Ui().Then<FrmContactDuplicateManager>(m => Button(m, "Merge").PerformClick(), Loaded).Answer(DialogResult.OK))
            Ui.Run(new FrmDuplicateManagerFactory().CreateFrmDuplicateManager(typeof(ContactItem)));

        // Of each duplicate group only one item remains, and for the second group it is the one
        // owned by Eva.
        Assert.Single(server.Data.Contacts, m => m.Contact.FirstName == "Anna");
        Assert.Equal(Eva, Assert.Single(server.Data.Contacts, m => m.Contact.FirstName == "Ben").Contact.OwnerId);
    }

    [UiFact]
    public void DuplicateManagersListEachGroupUnderItsName()
    {
        Ui.Login();
        var names = new List<object>();
        foreach (Type itemType in new[] { typeof(CompanyItem), typeof(ContactItem) })
            using (var ui = new Ui().Then<Form>(m =>
                   {
                       names.AddRange(AllControls(m).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).Select(c => c.Value));
                       m.Close();
                   }, Loaded))
                Ui.Run(new FrmDuplicateManagerFactory().CreateFrmDuplicateManager(itemType));

        Assert.Contains("Acme Ltd", names);
        Assert.Contains("Anna Berg", names);
        Assert.Contains("Ben Cole", names);
    }

    [UiFact]
    public void DetectShowsTheSelectedGroupInAMergeDialogThatIsReleasedOnceClosed()
    {
        Ui.Login();
        FrmMerge shown = null;
        int choices = 0;
        using (var ui = new Ui().Then<FrmContactDuplicateManager>(m => Button(m, "Detect").PerformClick(), Loaded)
                   .Then<FrmMerge>(m => { choices = AllControls(m).OfType<RadioButton>().Count(); (shown = m).Close(); })
                   .Then<FrmContactDuplicateManager>(m => m.Close()))
            Ui.Run(new FrmDuplicateManagerFactory().CreateFrmDuplicateManager(typeof(ContactItem)));

        // One radio button per item of the detected group is expected in the merge dialog.
        Assert.Equal(2, choices);
        Assert.True(shown.IsDisposed);
    }

    [UiFact]
    public void DuplicateManagerRefusesItemsTheUserMayNotDelete()
    {
        var server = Ui.Login();
        // Removing one group and adding a Ben owned by Eva leaves a group holding an item the user
        // may not delete.
        server.Data.Contacts.RemoveAll(m => m.Contact.FirstName == "Anna");
        server.Data.Contacts.Add(new ContactLong { Contact = new Contact { Id = Guid.NewGuid(), OwnerId = Eva, FirstName = "Ben", LastName = "Cole" } });
        using (var ui = new Ui().Then<FrmContactDuplicateManager>(m => Button(m, "Merge").PerformClick(), Loaded).Answer(DialogResult.OK).Answer(DialogResult.OK)
                   .Then<FrmContactDuplicateManager>(m => m.Close()))
        {
            Ui.Run(new FrmDuplicateManagerFactory().CreateFrmDuplicateManager(typeof(ContactItem)));
            // The refusal is expected as the third message seen.
            Assert.Contains("You are not allowed to delete this item.", ui.Seen[2]);
        }
        // All three Bens remain, so the refused merge changed nothing.
        Assert.Equal(3, server.Data.Contacts.Count(m => m.Contact.FirstName == "Ben"));
    }

    [UiFact]
    public void FrmMergeKeepsTheCheckedItem()
    {
        var server = Ui.Login();
        Guid kept = new Guid("00000000-0000-0000-0000-000000000101"), merged = new Guid("00000000-0000-0000-0000-000000000102");
        FrmMerge frm = MergeForm(kept, merged);
        RadioButton loadedFirst = AllControls(frm).OfType<RadioButton>().First();
        // Reloading the list replaces the earlier radio buttons, and the old ones are disposed.
        frm.LoadMergeList(new List<IEntityItem> { new ContactItem(Access.Cache.Shared.ContactDB.Read(kept)), new ContactItem(Access.Cache.Shared.ContactDB.Read(merged)) });
        Assert.True(loadedFirst.IsDisposed);
        using (var ui = new Ui().Then<FrmMerge>(m => Keep(m, kept)))
            Assert.Equal(DialogResult.OK, frm.ShowDialog());

        Assert.Equal(kept, Assert.Single(server.Data.Contacts, m => m.Contact.FirstName == "Anna").Contact.Id);
        // The kept contact is expected to carry a Work relation after the merge.
        Assert.Contains(server.Data.Relations, m => m.LeftId == kept && m.RelationType == EntityRelationType.Work);
    }

    [UiFact]
    public void FrmMergeRefusesNoChoiceSystemItemsAndItemsWithoutFullControl()
    {
        var server = Ui.Login();
        Guid anna = new Guid("00000000-0000-0000-0000-000000000101"), carl = new Guid("00000000-0000-0000-0000-000000000104"), ben = new Guid("00000000-0000-0000-0000-000000000107");
        // The first dialog is confirmed with nothing checked, and a second one keeps an item while
        // the other is a system item; each refusal is answered OK before the dialog closes.
        using (var ui = new Ui().Then<FrmMerge>(m => Keep(m, Guid.Empty)).Answer(DialogResult.OK).Then<FrmMerge>(m => Keep(m, anna)).Answer(DialogResult.OK)
                   .Then<FrmMerge>(m => m.Close()))
        {
            MergeForm(anna, carl).ShowDialog();
            Assert.Contains("Choose the item to keep.", ui.Seen[1]);
            Assert.Contains("A system item cannot be merged.", ui.Seen[3]);
        }
        using (var ui = new Ui().Then<FrmMerge>(m => Keep(m, anna)).Answer(DialogResult.OK).Then<FrmMerge>(m => m.Close()))
        {
            MergeForm(anna, ben).ShowDialog();
            Assert.Contains("You need full control", ui.Seen[1]);
        }
        // None of the three contacts is removed by the refused merges.
        Assert.Equal(3, server.Data.Contacts.Count(m => m.Contact.Id == anna || m.Contact.Id == carl || m.Contact.Id == ben));
    }

    [UiFact]
    public void BatchMergeMovesOwnSameNameContactsIntoTheOneAnotherUserOwns()
    {
        var server = Ui.Login();
        using (var ui = new Ui().Answer(DialogResult.OK))
            Assert.True(new MergeBatchWorker().Run(Tuple.Create(EntityType.Contact, true), false, false, null));

        var bens = server.Data.Contacts.Where(m => m.Contact.FirstName == "Ben").ToList();
        // Only one Ben is left, owned by Eva, and it is expected to hold a Work relation.
        Assert.Equal(Eva, Assert.Single(bens).Contact.OwnerId);
        Assert.Contains(server.Data.Relations, m => m.LeftId == bens[0].Contact.Id && m.RelationType == EntityRelationType.Work);
    }
}
