/*
 * Covers the dialogs that pick or name a project for a set of items, set a project's status or
 * percent complete, and the worker that prints items as HTML, each run against the server data
 * from Ui.Login. Dialogs are answered by a Ui queued before ShowDialog or the click that opens
 * them. A dialog's ProjectId and ProjectName are then handed to ShareProjectWorker, which creates
 * or fills the project. Most dialogs are tested twice, with a class of the same name in
 * Library.FormLibrary beside the one in this namespace, and checks read the server's lists
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Stubs.Server;
using Xunit;

namespace PELDEBEX.Client.Entity.Tests;

public class ProjectTests
{
    /// <summary>
    /// Same id layout as ProjectMemberTests: the number fills the last group as twelve decimal
    /// digits.
    /// </summary>
    private static Guid Id(int id) => Guid.Parse($"00000000-0000-0000-0000-{id:D12}");

    /// <summary>
    /// Searches below the form at any depth; Single throws if the name matches no control or
    /// several.
    /// </summary>
    private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

    /// <summary>
    /// Not sorted and not filtered by left type, so callers compare either stored order or sets.
    /// </summary>
    private static IEnumerable<Guid> Participants(ServerStub server, Guid projectId) =>
        server.Data.Relations.Where(m => m.LeftId == projectId && m.RelationType == EntityRelationType.Relation).Select(m => m.RightId);

    /// <summary>
    /// Carries only the Task type and an id; the worker is expected to find the task's related
    /// contacts in the server data by that id.
    /// </summary>
    private class TaskItem : EntityItem
    {
        public TaskItem(Guid id) : base(EntityType.Task, id)
        {
        }
    }

    [UiFact]
    public void ANewProjectNamedInTheDialogIsCreatedWithTheItemsButNotTheSystemOnesAsParticipants()
    {
        var server = Ui.Login();
        // Contact 104 is expected to be left out as a system item, so only 101 and 201 become
        // participants.
        var items = new List<IEntityItem> { new ContactItem(ContactDB.Read(Id(101))), new ContactItem(ContactDB.Read(Id(104))), new CompanyItem(CompanyDB.Read(Id(201))) };
        using var form = new FrmAddToProject("Expo 2027");
        // The answer clicks OK from inside the dialog's own modal loop, so ShowDialog returns OK.
        using (new Ui().Then<FrmAddToProject>(f => Ui.Click(f, "btnOK")))
            Assert.Equal(DialogResult.OK, form.ShowDialog());

        // An empty ProjectId means the name stands for a new project.
        Assert.Equal(Guid.Empty, form.ProjectId);
        // The worker returns the record it created, and the next assert expects it to be the very
        // object stored in the server list.
        ProjectLong created = new ShareProjectWorker(form.ProjectId, form.ProjectName).Run(new ShareProjectArgs(items, EntityType.Contact), false, false, null);
        Assert.Same(created, Assert.Single(server.Data.Projects, m => m.Project.Name == "Expo 2027"));
        Assert.Equal(Global.Global.LoginUserId, created.Project.OwnerId);
        Assert.Equal(new[] { Id(101), Id(201) }, Participants(server, created.Project.Id));
    }

    [UiFact]
    public void AnExistingNameAddsToThatProjectOnceConfirmedAndATaskBringsItsRelatedContacts()
    {
        var server = Ui.Login();
        using var form = new FrmAddToProject("Website Relaunch");
        form.Show();
        // No declines adding to the existing project, which leaves the dialog open with no result.
        using (var ui = new Ui().Answer(DialogResult.No))
        {
            Ui.Click(form, "btnOK");
            Assert.Equal("Add to project | Project \"Website Relaunch\" already exists. Add the items to it?", ui.Seen.Single());
        }
        Assert.Equal(DialogResult.None, form.DialogResult);
        using var readOnly = new FrmAddToProject("Board Meeting");
        readOnly.Show();
        // The single Yes is meant for the existing-name question; if the read-only click asked
        // anything, it would take this answer instead.
        using (new Ui().Answer(DialogResult.Yes))
        {
            // The user may only read Board Meeting: its name makes a new project, unasked.
            Ui.Click(readOnly, "btnOK");
            Assert.Equal(Guid.Empty, readOnly.ProjectId);
            Ui.Click(form, "btnOK");
        }
        Assert.Equal(DialogResult.OK, form.DialogResult);
        Assert.Equal(Id(301), form.ProjectId);

        new ShareProjectWorker(form.ProjectId, form.ProjectName).Run(new ShareProjectArgs(new List<IEntityItem> { new TaskItem(Id(401)) }, EntityType.Task), false, false, null);
        // Still three projects: the existing one was filled, not duplicated.
        Assert.Equal(3, server.Data.Projects.Count);
        // Every participant must be the task 401 itself or 105, the contact expected to come with
        // it.
        Assert.Superset(new HashSet<Guid> { Id(401), Id(105) }, new HashSet<Guid>(Participants(server, Id(301))));
    }

    [UiFact]
    public void AnEmptyNameOrNoProjectChosenIsRefused()
    {
        Ui.Login();
        // A name of a single space counts as empty.
        using var form = new FrmAddToProject(" ");
        form.Show();
        using var ui = new Ui().Answer(DialogResult.OK).Answer(DialogResult.OK);
        Ui.Click(form, "btnOK");
        // Switching to rbtAlwaysAdd with no project chosen in the list gives the second error.
        Find<CheckEdit>(form, "rbtAlwaysAdd").Checked = true;
        Ui.Click(form, "btnOK");

        Assert.Equal(DialogResult.None, form.DialogResult);
        Assert.Equal(new[] { "Error | Please enter a name for the new project.", "Error | Please select a project from the list." }, ui.Seen);
    }

    [UiFact]
    public void WithoutTheRightToCreateProjectsOnlyTheUsersEditableProjectsAreOffered()
    {
        var server = Ui.Login();
        // Removing all of the login user's permissions takes away the right to create projects.
        server.Data.Permissions.RemoveAll(m => m.EntityId == Global.Global.LoginUserId);
        using var form = new FrmAddToProject("Expo 2027");
        bool nameEnabled = true;
        string[] offered = null;
        using (new Ui().Then<FrmAddToProject>(f =>
               {
                   nameEnabled = Find<TextEdit>(f, "txtProjectName").Enabled;
                   var list = Find<ImageComboBoxEdit>(f, "cbxProjectName");
                   offered = list.Properties.Items.Select(m => m.Description).ToArray();
                   // Index 1 is the first project after the "(New project)" entry, expected to be
                   // 302.
                   list.SelectedIndex = 1;
                   Ui.Click(f, "btnOK");
               }))
            Assert.Equal(DialogResult.OK, form.ShowDialog());

        Assert.False(nameEnabled);
        // The project the user may only read is not offered.
        Assert.Equal(new[] { "(New project)", "Trade Fair 2027", "Website Relaunch" }, offered);
        Assert.Equal(Id(302), form.ProjectId);
    }

    [UiFact]
    public void TheOlderAddToProjectDialogAddsToAProjectChosenFromTheList()
    {
        var server = Ui.Login();
        using var form = new Library.FormLibrary.FrmAddToProject("Expo 2027");
        using (new Ui().Then<Library.FormLibrary.FrmAddToProject>(f =>
               {
                   // Ticking ckb_ExitProject makes the list choice count; index 2 is expected to
                   // be project 302.
                   Find<CheckEdit>(f, "ckb_ExitProject").Checked = true;
                   Find<ImageComboBoxEdit>(f, "cbo_Project").SelectedIndex = 2;
                   Ui.Click(f, "btnOK");
               }))
            Assert.Equal(DialogResult.OK, form.ShowDialog());

        Assert.Equal(Id(302), form.ProjectId);
        Assert.Equal("Trade Fair 2027", form.ProjectName);

        using var readOnly = new Library.FormLibrary.FrmAddToProject("Board Meeting");
        using var existing = new Library.FormLibrary.FrmAddToProject("Website Relaunch");
        readOnly.Show();
        existing.Show();
        using (new Ui().Answer(DialogResult.Yes))
        {
            Ui.Click(readOnly, "btnOK");
            Assert.Equal(Guid.Empty, readOnly.ProjectId);
            Ui.Click(existing, "btnOK");
        }
        Assert.Equal(Id(301), existing.ProjectId);

        // With permissions removed, this dialog's list is expected to stay enabled; the dialog is
        // cancelled, so its result is not checked.
        server.Data.Permissions.RemoveAll(m => m.EntityId == Global.Global.LoginUserId);
        using var limited = new Library.FormLibrary.FrmAddToProject("Expo 2027");
        bool listEnabled = false;
        using (new Ui().Then<Library.FormLibrary.FrmAddToProject>(f =>
               {
                   listEnabled = Find<ImageComboBoxEdit>(f, "cbo_Project").Enabled;
                   Ui.Click(f, "btnCancel");
               }))
            limited.ShowDialog();
        Assert.True(listEnabled);
    }

    [UiFact]
    public void EditStatusOffersTheStatusesAndOkSetsTheChosenOne()
    {
        Ui.Login();
        ProjectLong project = ProjectDB.Read(Id(301));
        using var form = new FrmEditStatus(project);
        string[] offered = null;
        using (new Ui().Then<FrmEditStatus>(f =>
               {
                   var list = Find<ImageComboBoxEdit>(f, "imageStatus");
                   // Each entry as description and image index, where -1 means no image.
                   offered = list.Properties.Items.Select(m => $"{m.Description}:{m.ImageIndex}").ToArray();
                   list.SelectedIndex = 3;
                   Ui.Click(f, "BtnOK");
               }))
            Assert.Equal(DialogResult.OK, form.ShowDialog());

        Assert.Equal(new[] { "(No status):-1", "Planned:4", "In progress:5", "Done:6" }, offered);
        // Index 3 is Done, whose id is expected to be 313.
        Assert.Equal(Id(313), project.Project.Status);
    }

    [UiFact]
    public void TheOlderEditStatusDialogCanClearTheStatus()
    {
        Ui.Login();
        ProjectLong project = ProjectDB.Read(Id(301));
        using var form = new frmEditStatus(project);
        string cancel = null;
        using (new Ui().Then<frmEditStatus>(f =>
               {
                   cancel = Find<SimpleButton>(f, "m_cmdCancel").Text;
                   // Index 0, "(No status)", clears the status to Guid.Empty.
                   Find<ImageComboBoxEdit>(f, "m_cboProjectStatus").SelectedIndex = 0;
                   Ui.Click(f, "m_cmdOK");
               }))
            Assert.Equal(DialogResult.OK, form.ShowDialog());

        Assert.Equal("Change Project status: Website Relaunch", form.Text);
        Assert.Equal("Cancel", cancel);
        Assert.Equal(Guid.Empty, project.Project.Status);
    }

    [UiFact]
    public void EditPercentSetsThePercentComplete()
    {
        Ui.Login();
        ProjectLong project = ProjectDB.Read(Id(301));
        using var form = new FrmEditPercent(project.Project);
        using (new Ui().Then<FrmEditPercent>(f =>
               {
                   // SpinEdit takes a decimal, while PercentComplete is compared as a float.
                   Find<SpinEdit>(f, "SpinPercent").EditValue = 75m;
                   Ui.Click(f, "BtnOK");
               }))
            Assert.Equal(DialogResult.OK, form.ShowDialog());

        Assert.Equal(75f, project.Project.PercentComplete);
    }

    [UiFact]
    public void PrintHoldsTheValuesOfAContactACompanyAndAProjectEncoded()
    {
        var server = Ui.Login();
        // The label is blanked in the cached contact, which the print reads, so a default label
        // has to be supplied.
        ContactDB.Read(Id(101)).EmailAddresses[0].Label = "";
        var items = new List<IEntityItem> { new ContactItem(ContactDB.Read(Id(101))), new CompanyItem(CompanyDB.Read(Id(201))), new ProjectItem(ProjectDB.Read(Id(301))), new ContactItem(ContactDB.Read(Id(103))) };
        string html = new PrintWorker().Run(items, false, false, null);

        // Each item ends on its own page; a contact's unlabelled email address is labelled once.
        Assert.Equal(4, html.Split(new[] { "<pageBreaker/>" }, StringSplitOptions.None).Length - 1);
        Assert.Contains("<nobr>email:</nobr>", html);
        Assert.DoesNotContain("::", html);

        // Values from all four items. The escaped &lt;, &gt; and &amp; show that free text is
        // HTML-encoded, and dates follow the current culture's short format.
        foreach (string text in new[]
                 {
                     "border-collapse", "Anna Berg, Buyer", "Company:</nobr></div></td><td class=\"valuecell\">Acme Ltd", "Main Street 1<br/>Berlin, 10115<br/>Germany",
                     "Work phone:</nobr></div></td><td class=\"valuecell\">+49 30 1234567 x12", "anna@berg.example", "https://berg.example",
                     "Customer no.:</nobr></div></td><td class=\"valuecell\">C-1001", new DateTime(1980, 4, 12).ToShortDateString(),
                     "Calls &lt;after 10&gt; &amp; emails", "Category:</nobr></div></td><td class=\"valuecell\">Customers/Retail",
                     "office address", "+44 20 7946 0000", "Partner:</nobr></div></td><td class=\"valuecell\">Yes", "Key account",
                     "Status:</nobr></div></td><td class=\"valuecell\">In progress", "Priority:</nobr></div></td><td class=\"valuecell\">High",
                     new DateTime(2026, 12, 15).ToShortDateString(), "40%", "12000 EUR", "Go live &lt;before&gt; Christmas &amp; New Year"
                 })
            Assert.Contains(text, html);
        // This field is expected not to be printed.
        Assert.DoesNotContain("Internal rating", html);

        // A record gone from the server fails the print instead of printing nothing.
        server.Data.Contacts.RemoveAll(m => m.Contact.Id == Id(103));
        // The same item list is reused, so its fourth item now points at the removed record.
        Assert.ThrowsAny<Exception>(() => new PrintWorker().Run(items, false, false, null));
    }
}
