/*
 * Exercises how contacts, companies and projects are added to, moved between and linked with
 * projects, by driving the member dialogs, the EntityRelation calls and the business panel module
 * against the server data that Ui.Login connects. Each test logs in afresh. It then queues dialog
 * answers on a Ui before running the code that opens the dialogs, since the answers are handed out
 * in order as matching dialogs appear, and disposing the Ui asserts that every queued answer was
 * used. Results are read straight from the server's relation list through Participants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Stubs.Server;
using Xunit;

namespace PELDEBEX.Client.Entity.Tests;

public class ProjectMemberTests
{
    /// <summary>
    /// Puts the number, padded to twelve decimal digits, into the last group, so Id(301) is
    /// 00000000-0000-0000-0000-000000000301; Participants depends on this layout to read the number
    /// back.
    /// </summary>
    private static Guid Id(int n) => new Guid($"00000000-0000-0000-0000-{n:D12}");

    /// <summary>
    /// Single throws if the server data holds no project with that id or more than one.
    /// </summary>
    private static ProjectItem Project(ServerStub server, int n) => new ProjectItem(server.Data.Projects.Single(m => m.Project.Id == Id(n)));

    private static IEntityItem Contact(int n) => Access.Cache.Shared.ContactDB.ContactFromContactId(Id(n));

    private static IEntityItem Company(int n) => Access.Cache.Shared.CompanyDB.CompanyFromCompanyId(Id(n));

    /// <summary>
    /// Counts only links with the project on the left and type Relation. Substring(24) keeps the
    /// last twelve characters of the right id, so ...-000000000108 parses to 108; an id not built
    /// by Id would fail to parse. Sorting makes the assertions independent of the order the links
    /// were stored in.
    /// </summary>
    private static int[] Participants(ServerStub server, int project) => server.Data.Relations
        .Where(m => m.LeftType == EntityType.Project && m.LeftId == Id(project) && m.RelationType == EntityRelationType.Relation)
        .Select(m => int.Parse(m.RightId.ToString().Substring(24))).OrderBy(m => m).ToArray();

    /// <summary>A panel as the main window's bottom one: the contacts taking part in the project.</summary>
    private static ctrlBusinessPanel ParticipantsPanel(ProjectItem project)
    {
        var panel = new ctrlBusinessPanel();
        // All five leading flags are off; the project is passed as the panel's parent item,
        // Relation as the link type and Contact as the listed type.
        panel.LoadPanel(new LoadOptionsArgs(false, false, false, false, false, project, EntityRelationType.Relation, EntityType.Contact, null, null));
        return panel;
    }

    private static void Select(Control form, params string[] names)
    {
        // The list view is searched for below the form at any depth. Every item is set, so unnamed
        // items are deselected, and names missing from the list are ignored.
        foreach (ListViewItem item in ((ListView)form.Controls.Find("m_lvwItems", true).Single()).Items) item.Selected = names.Contains(item.Text);
    }

    /// <summary>
    /// Ticking the option before Yes is what the tests rely on as yes for all remaining items;
    /// being a property, it yields a new delegate on each use.
    /// </summary>
    private static Action<FrmMessageBox> YesForAll => form =>
    {
        form.OptionChecked = true;
        Ui.Click(form, "btnYes");
    };

    [UiFact]
    public void AddsSelectedContactsAndACompanySharingTheCompanysContactsAsTheSettingsAllow()
    {
        var server = Ui.Login();
        ProjectItem project = Project(server, 301);
        // The inner Ui is disposed before the form, so its single answer must have been used while
        // the contacts were added.
        using (var form = new FrmAddProjectMember(project, ParticipantsPanel(project), EntityType.Contact))
        using (new Ui().Then(YesForAll))
        {
            form.Show();
            Select(form, "Ben Cole", "Dora Eck");
            Ui.Click(form, "btnAdd");
            Ui.Click(form, "btnOk");
        }
        // No answers are queued here, so adding the company is expected to ask nothing.
        using (var form = new FrmAddProjectMember(project, ParticipantsPanel(project), EntityType.Company))
        {
            form.Show();
            Select(form, "Acme Ltd");
            Ui.Click(form, "btnAdd");
            Ui.Click(form, "btnOk");
        }

        // Acme's contact Finn (108) is shared with the project; Ben's company Bolt (203) is not: the seed doesn't allow it.
        Assert.Equal(new[] { 101, 103, 104, 105, 108, 201 }, Participants(server, 301));
    }

    [UiFact]
    public void SharingAContactsCompaniesFollowsTheLinkingSetting()
    {
        var server = Ui.Login();
        // The setting is changed in the server data before the call so the addition reads it as
        // allowed.
        server.Data.Settings.Single(m => m.Name == "AllowShareContactsCompaniesProject").IsAllowed = true;

        // With no panel and no queued answers, the addition is expected to ask nothing.
        EntityRelation.AddMemberToProject(null, Project(server, 301), new[] { Contact(103) });

        // The contact 103 that the first test adds without its company now brings 203 along.
        Assert.Equal(new[] { 101, 103, 104, 203 }, Participants(server, 301));
    }

    [UiFact]
    public void DroppedItemsAreAskedForOneByOneAndTheSystemItemsNamedAsNotAdded()
    {
        var server = Ui.Login();
        var forAllOffered = new List<bool>();
        Action<FrmMessageBox> yes = form =>
        {
            // A check box on the message box is taken as the offer to apply the answer to the
            // remaining items.
            forAllOffered.Add(form.Controls.OfType<CheckBox>().Any());
            Ui.Click(form, "btnYes");
        };
        // Two yes answers for the items asked about, then OK for the message naming the system
        // items, which lands in Seen[2].
        using (var ui = new Ui().Then(yes).Then(yes).Answer(DialogResult.OK))
        {
            EntityRelation.AddMemberToProject(null, Project(server, 301), new[] { Contact(104), Contact(106), Contact(103), Contact(105) });
            Assert.Contains("Carl Diaz, Eva Fink are system items and were not added to the Project.", ui.Seen[2]);
        }

        // The last item asked for leaves none to do the same for.
        Assert.Equal(new[] { true, false }, forAllOffered);
        Assert.Equal(new[] { 101, 103, 104, 105 }, Participants(server, 301));
    }

    [UiFact]
    public void RefusesAnItemAlreadyListedOrTakingPartAndRemovesOnRequest()
    {
        var server = Ui.Login();
        using var form = new FrmAddProjectMember(Project(server, 301), null, EntityType.Contact);
        // The participants list is the first child of the control named m_lvwParticipants, looked
        // up before the form is shown.
        var participants = (ListView)form.Controls.Find("m_lvwParticipants", true).Single().Controls[0];
        form.Show();
        using (var ui = new Ui().Answer(DialogResult.OK).Answer(DialogResult.OK))
        {
            Select(form, "Ben Cole");
            Ui.Click(form, "btnAdd");
            // The second click adds the same contact again; it and the add below are each expected
            // to be refused with the same message, counted afterwards.
            Ui.Click(form, "btnAdd");
            Select(form, "Anna Berg");
            Ui.Click(form, "btnAdd");
            Assert.Equal(2, ui.Seen.Count(m => m.Contains("already takes part in Website Relaunch")));
        }
        Assert.Equal(new[] { "Ben Cole", "Anna Berg" }, participants.Items.Cast<ListViewItem>().Select(m => m.Text));

        // Remove works on the selection, so selecting the first entry leaves only the other.
        participants.Items[0].Selected = true;
        Ui.Click(form, "btnRemove");
        Assert.Equal("Anna Berg", Assert.Single(participants.Items.Cast<ListViewItem>()).Text);
    }

    [UiFact]
    public void OlderParticipantFormLinksTheItemsToThePanelsProject()
    {
        var server = Ui.Login();
        ProjectItem project = Project(server, 301);
        using (var form = new FrmAddProjectParticipant(project, ParticipantsPanel(project)))
        using (new Ui().Answer(DialogResult.Yes))
        {
            form.Show();
            ((ComboBox)form.Controls.Find("m_cboEntityType", true).Single()).SelectedItem = EntityType.Company;
            Select(form, "Bolt GmbH");
            Ui.Click(form, "m_cmdAdd");
            Ui.Click(form, "m_cmdOK");
        }

        // Bolt's contact Ben (103) is shared along.
        Assert.Equal(new[] { 101, 103, 104, 203 }, Participants(server, 301));
    }

    [UiFact]
    public void LinkingItemsDroppedOntoAnItemAsksTheRelationTypeOnceAndLinksTheRestAtOnce()
    {
        var server = Ui.Login();
        var panel = new ctrlBusinessPanel();
        panel.LoadPanel(new LoadOptionsArgs(false, true, false, false, false));
        // The relation type chooser is answered with Sibling and then the message box with yes for
        // all. So both dropped companies are linked after one choice and one answer.
        using (new Ui().Then<FrmChooseRelationType>(form =>
               {
                   ((ComboBox)form.Controls.Find("m_cboRelationType", true).Single()).SelectedItem = EntityRelationType.Sibling;
                   Ui.Click(form, "btnOK");
               }).Then(YesForAll))
            EntityRelation.InsertEntityLinks(panel, new[] { Company(201), Company(202) }, Company(203));

        // One Sibling link with 203 on the left for each of the two dropped companies.
        Assert.Equal(2, server.Data.Relations.Count(m => m.LeftId == Id(203) && m.RelationType == EntityRelationType.Sibling));

        // A contact and a project dropped onto a contact, yes for all: the contact is linked, the project takes the contact in.
        var contacts = new ctrlBusinessPanel();
        contacts.LoadPanel(new LoadOptionsArgs(false, false, true, false, false));
        // Yes for all covers both dropped items. The OK answers the refusal when the project is
        // dropped a second time, which Seen[1] holds.
        using (var ui = new Ui().Then(YesForAll).Answer(DialogResult.OK))
        {
            EntityRelation.InsertEntityLinks(contacts, new[] { Contact(108), Project(server, 302) }, Contact(105));
            Assert.Contains(105, Participants(server, 302));
            Assert.Contains(server.Data.Relations, m => m.LeftId == Id(105) && m.RightId == Id(108));
            EntityRelation.InsertEntityLinks(contacts, new IEntityItem[] { Project(server, 302) }, Contact(105));
            Assert.Contains("already takes part", ui.Seen[1]);
        }
    }

    [UiFact]
    public void MovingAProjectToAnotherContactReplacesTheParticipantButNeverItsManager()
    {
        var server = Ui.Login();
        ProjectItem project = Project(server, 301);
        var onContact = new ctrlBusinessPanel();
        // The panel's parent item is contact 105, which the second move below relies on.
        onContact.LoadPanel(new LoadOptionsArgs(true, false, false, false, false, Contact(105), EntityRelationType.Relation, null, null, null));
        // Both moves take contact 104 out of the project, and each is expected to be refused with
        // a message about the manager, answered with OK.
        using (var ui = new Ui().Answer(DialogResult.OK).Answer(DialogResult.OK))
        {
            EntityRelation.MoveProjectToEntity(null, new IEntityItem[] { project }, Contact(104), Contact(105), EntityRelationType.Relation);
            // Without a destination item, the panel's parent is the destination.
            EntityRelation.MoveProjectToEntity(onContact, new IEntityItem[] { project }, Contact(104), null, EntityRelationType.Relation);
            Assert.All(ui.Seen, m => Assert.Contains("manager", m));
        }
        // The refused moves change nothing.
        Assert.Equal(new[] { 101, 104 }, Participants(server, 301));

        // Moving 101 instead needs a Yes, and then 105 replaces it.
        using (new Ui().Answer(DialogResult.Yes))
            EntityRelation.MoveProjectToEntity(null, new IEntityItem[] { project }, Contact(101), Contact(105), EntityRelationType.Relation);
        Assert.Equal(new[] { 104, 105 }, Participants(server, 301));
    }

    [UiFact]
    public void MovingOwnContactsOntoAProjectAddsThemAndRefusesOthersContacts()
    {
        var server = Ui.Login();
        // The OK answers the refusal of contact 107, whose message says the user has no right; the
        // Yes then confirms moving 105.
        var ui = new Ui().Answer(DialogResult.OK).Answer(DialogResult.Yes);
        using (ui)
            EntityRelation.MoveEntity(null, new[] { Contact(107), Contact(105) }, Access.Cache.Shared.UserDB.CurrentUser(), Project(server, 301), EntityRelationType.Belong);

        Assert.Contains("no right", ui.Seen[0]);
        Assert.Equal(new[] { 101, 104, 105 }, Participants(server, 301));
    }

    [UiFact]
    public void MovingParticipantsToAnotherProjectKeepsTheManagersContact()
    {
        var server = Ui.Login();
        // Yes confirms the move first; OK then answers the message about the manager's own
        // contact, which Seen[1] holds.
        var ui = new Ui().Answer(DialogResult.Yes).Answer(DialogResult.OK);
        using (ui)
            EntityRelation.MoveEntityFromProject(null, new[] { Contact(101), Contact(104) }, Project(server, 301), Project(server, 302), EntityRelationType.Relation);

        Assert.Contains("manager's own contact", ui.Seen[1]);
        Assert.Equal(new[] { 104 }, Participants(server, 301));
        // 101 joins project 302 beside 106 and 107, while 104 stays behind in 301.
        Assert.Equal(new[] { 101, 106, 107 }, Participants(server, 302));
    }

    [UiFact]
    public void SelectItemsActionSelectsInThePrimaryPanelAndRaisesTheSelection()
    {
        Ui.Login();
        ModuleInfo info = ModuleInfoCollection.InstanceOf()[Library.ModuleName.Entity];
        IModule module = info.CreateModule(new LoadOptionsArgs(true, true, true, false, false), true);
        IEntityItem[] raised = null;
        module.AddSupportedEvent(BusinessPanelModule.SelectedEntitiesChanged, (key, sender, e) =>
        {
            // Only selections raised by this module itself are kept; the handler returns null.
            if (sender == module) raised = ((MultiEntityArgs)e).Entities;
            return null;
        });
        using var form = new Form();
        // The module places its panel in the form, which the test reads back as form.Controls[0].
        module.ShowUI(false, form);
        form.Show();

        // The request names the Account type; the asserts expect the panel to switch to Company,
        // select 203 and raise the change.
        Actions.PerformAction(Library.ModuleName.Entity, ActionList.BusinessPanelSelectItems, this, new SelectItemsArgs(EntityType.Account, new[] { Company(203) }));

        var panel = (ctrlBusinessPanel)form.Controls[0];
        Assert.Equal(EntityType.Company, panel.PanelEntityType);
        Assert.Equal(Id(203), Assert.Single(panel.SelectedEntities).Id);
        Assert.Equal(Id(203), Assert.Single(raised).Id);
    }

    [UiFact]
    public void ACategoryMovesOnlyWhereEveryoneWhoSeesItStillDoes()
    {
        Ui.Login();
        // The checks are one-way: moving 401 under 402 passes but the reverse fails, following the
        // rule in the test name.
        Assert.True(CategorySharing.IsMoveAllowed(Id(401), Id(402)));
        Assert.False(CategorySharing.IsMoveAllowed(Id(402), Id(401)));
        Assert.True(CategorySharing.IsMoveAllowed(Id(402), Id(403)));
        Assert.False(CategorySharing.IsCategoryShared(Id(401)));
        Assert.True(CategorySharing.IsCategoryShared(Id(403)));
    }
}
