/*
 * Exercises the ItemAction commands through real business panels on shown forms. Each test logs in
 * against the server stub, builds panels listing entities with some rows selected, and runs a
 * command. It then checks one of three things: the event args that reached a recording module, the
 * dialogs the Ui helper saw, or the stub's data afterwards. Panel makes each new form the main
 * window, and Dispose clears that reference and disposes every form. Sent, Describe and Show
 * flatten event args into one string, so expectations compare as plain text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Common;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Interface;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.Stubs.Maps;
using PELDEBEX.Stubs.Server;
using PELDEBEX.Utils.Mail;
using Xunit;

namespace PELDEBEX.Client.Entity.Tests;

/// <summary>
/// Disposable so that the forms opened by each test are disposed once the test instance is done
/// with them.
/// </summary>
public class ItemActionTests : IDisposable
{
    /// <summary>
    /// Every form built by Panel, kept so Dispose can release them all after the test.
    /// </summary>
    private readonly List<Form> m_forms = new List<Form>();

    /// <summary>
    /// Puts n's decimal digits in the last 12 GUID digits, e.g. Id(103) gives
    /// 00000000-0000-0000-0000-000000000103; Show and Participants read the number back from
    /// character 24 on.
    /// </summary>
    private static Guid Id(int n) => new Guid($"00000000-0000-0000-0000-{n:D12}");

    /// <summary>
    /// Reads the entity of that type and Id(n) from the shared cache, for use as a panel parent.
    /// </summary>
    private static IEntityItem Item(EntityType type, int n) => Access.Cache.Shared.CommonDB.GetEntityItem(new ServerCluster.Object.Entity(type, Id(n)));

    /// <summary>A business panel on the main window listing the entities of the type under the parent (default: what the user owns), the named ones selected.</summary>
    private ctrlBusinessPanel Panel(EntityType type, IEntityItem parent = null, EntityRelationType? relation = null, params string[] selected)
    {
        var form = new Form();
        var panel = new ctrlBusinessPanel { Dock = DockStyle.Fill };
        form.Controls.Add(panel);
        // The panel is loaded before the form is shown; only parent, relation and type vary
        // between panels, all other arguments are fixed.
        panel.LoadPanel(new LoadOptionsArgs(false, false, false, false, false, parent, relation, type, null, null));
        form.Show();
        // Registers the form for disposal and makes it FrmMain in one step, so FrmMain always
        // holds the form of the most recently built panel.
        m_forms.Add(Global.Global.FrmMain = form);
        // Rows are selected by exact, case-sensitive text via Contains; every other row is
        // deselected, and a name matching no row selects nothing.
        foreach (ListViewItem item in ((ListView)panel.Controls.Find("m_lvwItems", true).Single()).Items) item.Selected = selected.Contains(item.Text);
        return panel;
    }

    /// <summary>Runs the command with recording modules under the keys; the action args that reached the bus, described.</summary>
    private static string Sent(Action command, params string[] keys)
    {
        // The module is disposed when Sent returns, so it only records while this command runs.
        using var module = new RecordingModule(keys);
        command();
        // Gives "-" when no EventArgs came back, which lets a test assert that a command sent
        // nothing at all.
        return module.Wait<EventArgs>(0) is EventArgs e ? Describe(e) : "-";
    }

    /// <summary>
    /// Property values are ordered by property name, so the text does not depend on declaration
    /// order, and are joined by "|".
    /// </summary>
    private static string Describe(EventArgs e) => e.GetType().Name + " " + string.Join("|", e.GetType().GetProperties().OrderBy(m => m.Name).Select(m => Show(m.GetValue(e))));

    /// <summary>
    /// Entities and items collapse to their id number and GUIDs to the integer after character 24,
    /// so Id(201) shows as 201. Only GUIDs built by Id parse; others throw. The string case must
    /// precede IEnumerable because a string is itself enumerable.
    /// </summary>
    private static string Show(object value) => value switch
    {
        null => "-",
        ServerCluster.Object.Entity entity => Show(entity.Id),
        IEntityItem item => Show(item.Id),
        EntityType type => Library.ClientLibrary.Entity.GetEntityName(type),
        Guid id => int.Parse(id.ToString().Substring(24)).ToString(),
        EmailRecipient recipient => $"{recipient.Name} <{recipient.Address}>",
        string text => text,
        IEnumerable list => string.Join(",", list.Cast<object>().Select(Show)),
        _ => value.ToString()
    };

    /// <summary>
    /// Numbers of the entities on the right of Relation links from the project, sorted ascending,
    /// read straight from the stub's data rather than the client cache.
    /// </summary>
    private static int[] Participants(ServerStub server, int project) => server.Data.Relations
        .Where(m => m.LeftId == Id(project) && m.RelationType == EntityRelationType.Relation).Select(m => int.Parse(m.RightId.ToString().Substring(24))).OrderBy(m => m).ToArray();

    public void Dispose()
    {
        // Cleared first so the main-window reference never points at a form that has already been
        // disposed.
        Global.Global.FrmMain = null;
        m_forms.ForEach(m => m.Dispose());
    }

    [UiFact]
    public void NewAndEditedItemsGoToTheItemFormsUnderTheComputedParentOrToTheProjectMembersDialog()
    {
        Ui.Login();
        // Module key under which both new-item and edit requests are expected.
        const string forms = "ItemNewForm";
        // The same command on differently built panels; asking for a Project from a selected
        // company switches the expected relation token from Belong to Relation.
        Assert.Equal("NewFormArgs Contact|1|Belong|1", Sent(() => ItemAction.AddItem(Panel(EntityType.Contact)), forms));
        Assert.Equal("NewFormArgs Category|501|Belong|1", Sent(() => ItemAction.AddItem(Panel(EntityType.Category)), forms));
        Assert.Equal("NewFormArgs Project|201|Relation|1", Sent(() => ItemAction.AddItem(Panel(EntityType.Company, selected: "Acme Ltd"), EntityType.Project), forms));
        // Editing a selected row is expected to send only that item's number.
        Assert.Equal("LoadFormArgs 103", Sent(() => ItemAction.EditItem(Panel(EntityType.Contact, selected: "Ben Cole")), forms));

        // Dialog script in order: three project-member dialogs are closed, one per call below that
        // adds to a project, then the final message box is answered OK.
        using (var ui = new Ui().Then<FrmAddProjectMember>(m => m.Close()).Then<FrmAddProjectMember>(m => m.Close()).Then<FrmAddProjectMember>(m => m.Close()).Answer(DialogResult.OK))
        {
            ctrlBusinessPanel projects = Panel(EntityType.Project, selected: "Website Relaunch");
            ItemAction.AddEntityToProject(projects, EntityType.Company);
            ItemAction.AddItem(projects, EntityType.Contact);
            ItemAction.AddItem(Panel(EntityType.Contact, Item(EntityType.Project, 301), EntityRelationType.Relation));
            // A project panel with the Relation type but no parent is expected to end in a refusal
            // message rather than a form.
            ItemAction.AddItem(Panel(EntityType.Project, null, EntityRelationType.Relation));
            Assert.Equal("Error | No Project can be added to the system item \"Carl Diaz\".", ui.Seen.Last());
        }
    }

    [UiFact]
    public void EmailsGoToTheComposerWithTheAddressesReReadForOthersItemsAndTheProjectsTicket()
    {
        var server = Ui.Login();
        const string composer = "MailMessageCompose";
        // Each stub project gets "T" plus the last three GUID digits as its ticket, e.g. project
        // 301 gets T301, which the SendToProject expectations check.
        server.Data.Projects.ForEach(m => m.Project.TicketId = "T" + m.Project.Id.ToString().Substring(33));
        Assert.Equal("ComposeNewEmailEventArgs New|Anna Berg <anna@berg.example>,Ben Cole <ben.cole@bolt.example>|-",
            Sent(() => ItemAction.NewEmail(Panel(EntityType.Contact, selected: new[] { "Anna Berg", "Ben Cole" })), composer));
        // A selected project is expected to go out as SendToProject with no recipients ("-") and
        // the project's ticket.
        Assert.Equal("ComposeNewEmailEventArgs SendToProject|-|T301", Sent(() => ItemAction.NewEmail(Panel(EntityType.Project, selected: "Website Relaunch")), composer));

        ctrlBusinessPanel fair = Panel(EntityType.Contact, Item(EntityType.Project, 302), EntityRelationType.Relation, "Eva Fink");
        // The address is changed on the stub after the panel was loaded, so the expected recipient
        // proves the address is read again instead of taken from the loaded row.
        server.Data.Contacts.Single(m => m.Contact.Id == Id(106)).EmailAddresses[0].Email = "eva@fair.example";
        Assert.Equal("ComposeNewEmailEventArgs SendToProject|Eva Fink <eva@fair.example>|T302", Sent(() => ItemAction.NewEmail(fair), composer));

        // A second company address makes the choose dialog list two entries, of which the script
        // ticks the one at index 1.
        server.Data.Companies.Single(m => m.Company.Id == Id(201)).EmailAddresses.Add(new EmailAddress { Email = "sales@acme.example" });
        using (var ui = new Ui().Then<FrmChooseEmailAddress>(m =>
               {
                   ((CheckedListBox)m.Controls.Find("m_lstAddresses", true).Single()).SetItemChecked(1, true);
                   Ui.Click(m, "btnOK");
               }).Answer(DialogResult.OK))
        {
            // Both the stored address and the one ticked in the dialog are expected as recipients.
            Assert.Equal("ComposeNewEmailEventArgs New|Acme Ltd <info@acme.example>,Acme Ltd <sales@acme.example>|-",
                Sent(() => ItemAction.NewEmailOthers(Panel(EntityType.Company, selected: "Acme Ltd")), composer));
            // Upper-case text matches no row because Panel selects by exact text, so nothing is
            // sent and the last message reports no stored address.
            Assert.Equal("-", Sent(() => ItemAction.NewEmailOthers(Panel(EntityType.Company, selected: "ACME LTD")), composer));
            Assert.Equal("New email | Email address: none stored for the item.", ui.Seen.Last());
        }
    }

    [UiFact]
    public void CommandsHandTheSelectedItemsToTheirModules()
    {
        Ui.Login();
        ctrlBusinessPanel contacts = Panel(EntityType.Contact, selected: new[] { "Ben Cole", "Dora Eck" });
        // Each tuple pairs a module key, a command and the expected args text; the same two-row
        // panel serves every command. Estimate and invoice expect only the first selected item,
        // and subjects are built from the first selected name.
        foreach (var (key, command, expected) in new (string, Action<ISinglePanel>, string)[]
                 {
                     ("NewCalendarAppointment", ItemAction.NewAppointment, "ComposeNewAppointmentArgs 103,105|Appointment: Ben Cole"),
                     ("NewCalendarAppointment", m => ItemAction.NewSharedAppointment(m, Id(2)), "ComposeNewSharedAppointmentArgs 103,105|Appointment: Ben Cole|2"),
                     ("CreateEntityAction", ItemAction.NewNote, "CreateEntityEventArgs 103,105|Ben Cole: Note"),
                     ("RosterDaySchedule", ItemAction.NewRoster, "ComposeNewRosterArgs 103,105"),
                     ("RosterAddMember", ItemAction.AddRosterMember, "AddRosterMemberArgs 103,105"),
                     ("OppoNewForm", ItemAction.NewOpportunity, "CreateOpportunityEventArgs 103,105|Ben ColeOpportunity"),
                     ("TaskNewForm", ItemAction.NewTask, "CreateTaskEventArgs 103,105|Ben Cole: Task"),
                     ("WaybillNewForm", ItemAction.NewWaybill, "CreateWaybillEventArgs 103,105|-"),
                     ("TicketNewForm", ItemAction.NewTicket, "CreateTicketEventArgs 103,105|-"),
                     ("InvoiceBaseArgs", ItemAction.NewEstimate, "CreateInvoiceBaseEventArgs 103|Estimate|0"),
                     ("InvoiceBaseArgs", ItemAction.NewInvoice, "CreateInvoiceBaseEventArgs 103|Invoice|0"),
                     ("CommentMgr", ItemAction.ShowSummary, "CommentEventArgs 103"),
                     ("DialerLoad", ItemAction.NewPhoneCall, "DialerLoadArgs 103"),
                     ("SMSSend", ItemAction.NewSMS, "NewSMSFromEntityItemEventArgs 103|+49 40 5550100,+49 40 5550109"),
                     ("SMSBulkSend", ItemAction.NewBulkSMS, "NewBulkSMSEventArgs 103,105"),
                     ("BulkMessageCompose", ItemAction.NewBulkEmail, "MultiEntityArgs 103,105")
                 })
            Assert.Equal(expected, Sent(() => command(contacts), key));
        // From a category panel, bulk SMS is expected to use the category-specific args carrying
        // the category's number.
        Assert.Equal("NewBulkSMSFromCategoryEventArgs 502", Sent(() => ItemAction.NewBulkSMS(Panel(EntityType.Category, selected: "Customers")), "SMSBulkSend"));
    }

    [UiFact]
    public void ACalendarItemsActionGoesToItsModuleForItsContact()
    {
        Ui.Login();
        // DoAction takes an item id instead of a panel; each action type is expected to reach its
        // own module with that contact as sole target.
        foreach (var (action, key, expected) in new[]
                 {
                     (ActionType.Email, "MailMessageCompose", "ComposeNewEmailEventArgs New|Ben Cole <ben.cole@bolt.example>|-"),
                     (ActionType.Appointment, "NewCalendarAppointment", "ComposeNewAppointmentArgs 103|Appointment: Ben Cole"),
                     (ActionType.Note, "CreateEntityAction", "CreateEntityEventArgs 103|Ben Cole: Note"),
                     (ActionType.Opportunity, "OppoNewForm", "CreateOpportunityEventArgs 103|Ben Cole: Opportunity"),
                     (ActionType.Task, "TaskNewForm", "CreateTaskEventArgs 103|Ben Cole: Task")
                 })
            Assert.Equal(expected, Sent(() => ItemAction.DoAction(Id(103), action), key));
    }

    [UiFact]
    public void RemovingParticipantsChangesTheServerAndShowsItsRefusals()
    {
        var server = Ui.Login();
        ctrlBusinessPanel relaunch = Panel(EntityType.Contact, Item(EntityType.Project, 301), EntityRelationType.Relation, "Anna Berg", "Carl Diaz");
        ctrlBusinessPanel fair = Panel(EntityType.Contact, Item(EntityType.Project, 302), EntityRelationType.Relation, "Eva Fink");
        // The first message box gets its option ticked and Yes clicked, then OK, Yes, OK answer
        // the rest, one step for each of the four messages expected in Seen.
        using (var ui = new Ui().Then<FrmMessageBox>(m =>
               {
                   m.OptionChecked = true;
                   Ui.Click(m, "btnYes");
               }).Answer(DialogResult.OK).Answer(DialogResult.Yes).Answer(DialogResult.OK))
        {
            ItemAction.DeleteItem(relaunch);
            ItemAction.DeleteItem(fair);
            // Each confirmation is followed by the server's refusal: the first for leaving the
            // project without participants, the second because the contact manages the project.
            Assert.Equal(new[] { "Delete | Remove \"Anna Berg\" from the Project?", "Error | The Project \"Website Relaunch\" keeps at least one participant.",
                "Delete | Remove \"Eva Fink\" from the Project?", "Error | The participant is the manager of the Project \"Trade Fair 2027\" and stays in it." },
                ui.Seen);
        }
        // The first project ends with exactly one participant, the one the refusal kept.
        Assert.Equal(new[] { 104 }, Participants(server, 301));
        // The refused removal leaves 106 among the second project's participants.
        Assert.Equal(new[] { 106, 107 }, Participants(server, 302));
    }

    [UiFact]
    public void DeletingDeletesOwnedItemsButNotSystemOnesAndUnlinksOthers()
    {
        var server = Ui.Login();
        using (var ui = new Ui().Then<FrmMessageBox>(m =>
               {
                   m.OptionChecked = true;
                   Ui.Click(m, "btnYes");
               }).Answer(DialogResult.OK).Answer(DialogResult.Yes))
        {
            // Of the two selected owned contacts, one is a system item and is expected to fail
            // while the other is deleted.
            ItemAction.DeleteItem(Panel(EntityType.Contact, selected: new[] { "Carl Diaz", "Dora Eck" }));
            Assert.Equal("Error | The Contact \"Carl Diaz\" could not be deleted.", ui.Seen[1]);
            // Under a company parent with Belong, the prompt asks about removal from the company,
            // and only the link is expected to go.
            ItemAction.DeleteItem(Panel(EntityType.Contact, Item(EntityType.Company, 201), EntityRelationType.Belong, "Finn Gray"));
            Assert.Equal("Delete | Delete the Contact \"Finn Gray\" from the Company \"Acme Ltd\"?", ui.Seen[2]);
        }
        // 105 is gone while the system item and 108 remain; 108 only lost its company link.
        Assert.Equal(new[] { Id(101), Id(102), Id(103), Id(104), Id(106), Id(107), Id(108) }, server.Data.Contacts.Select(m => m.Contact.Id));
        Assert.DoesNotContain(server.Data.Relations, m => m.LeftId == Id(108) && m.RightId == Id(201));
    }

    [UiFact]
    public void LettersGoToTheDepotFromTheDefaultTemplateOrTheOneChosenAsTheLicenceAllows()
    {
        var server = Ui.Login();
        // An extra letter template in the stub; the chooser below is expected to list only the
        // template named Letter, not this one.
        server.Data.Templates.Add(new MSWordTemplateLong { Template = new MSWordTemplate { Id = Id(402), Name = "Offer", TemplateType = Config.MSWordTemplateType.Letter }, TempLoc = "Letter.docx" });
        ctrlBusinessPanel relaunchMembers = Panel(EntityType.Contact, Item(EntityType.Project, 301), EntityRelationType.Relation, "Anna Berg");
        // Each case: the command, the number of the entity whose folder the letter should reach,
        // and whether the template chooser appears.
        foreach (var (command, folder, chooses) in new (Action, int, bool)[]
                 {
                     (() => ItemAction.NewLetter(Panel(EntityType.Contact, selected: "Ben Cole")), 103, false),
                     (() => ItemAction.DoAction(Id(105), ActionType.Letter), 105, false),
                     (() => ItemAction.NewLetter(Panel(EntityType.Project, selected: "Website Relaunch")), 301, false),
                     (() => ItemAction.NewLetter(relaunchMembers), 301, false),
                     (() => ItemAction.NewLetterOther(relaunchMembers), 301, true)
                 })
        {
            // A fresh recording module per case, disposed at the end of each iteration so cases do
            // not see each other's args.
            using var depot = new RecordingModule("Documents.DocumentDepot", "Main.BusinessPanel.Modules.ctrlBusinessPanel");
            // A using on null is valid C#, so cases without a chooser install no dialog script.
            using (chooses ? new Ui().Then<FrmChooseTemplate>(m =>
                   {
                       Assert.Equal(new[] { "Letter" }, ((ListBox)m.Controls.Find("m_lstTemplates", true).Single()).Items.Cast<MSWordTemplate>().Select(t => t.Name));
                       Ui.Click(m, "btnOK");
                   }) : null)
                command();
            // Letters for project participants are expected in the project's folder (301), not the
            // contact's.
            AssociateEventArgs associate = depot.Wait<AssociateEventArgs>();
            Assert.Equal(Id(folder), associate.Folder.Entity.Id);
            // Data holds the saved file's path; deleting it leaves no letter behind after each
            // case.
            File.Delete(((IEnumerable<string>)associate.Data).Single());
        }
    }

    [UiFact]
    public void CopyPutsTheItemsAddressesOnTheClipboardAndDisablingGreysThemOut()
    {
        Ui.Login();
        ctrlBusinessPanel contacts = Panel(EntityType.Contact, selected: new[] { "Anna Berg", "Ben Cole" });
        ItemAction.CopyEmailAddress(contacts);
        // Entries are expected as "Name <address>" joined by ";".
        Assert.Equal("Anna Berg <anna@berg.example>;Ben Cole <ben.cole@bolt.example>", Clipboard.GetText());

        ItemAction.EnableDisable(contacts, true);
        // A lazy query over the list items, evaluated again below so it sees the colours after
        // re-enabling.
        var items = ((ListView)contacts.Controls.Find("m_lvwItems", true).Single()).Items.Cast<ListViewItem>();
        // One name appears twice because two rows carry that text, and both are expected greyed.
        Assert.Equal(new[] { "Anna Berg", "Anna Berg", "Ben Cole" }, items.Where(m => m.ForeColor == System.Drawing.SystemColors.GrayText).Select(m => m.Text));
        ItemAction.EnableDisable(contacts, false);
        Assert.DoesNotContain(items, m => m.ForeColor == System.Drawing.SystemColors.GrayText);
    }

    [UiFact]
    public void AnAddressThatIsNoWebAddressIsRefused()
    {
        var server = Ui.Login();
        // Only the stub's value changes; the command is expected to read it and refuse it.
        server.Data.Contacts.Single(m => m.Contact.Id == Id(103)).Contact.Twitter = "not a web address";
        using var ui = new Ui().Answer(DialogResult.OK);
        ItemAction.Twitter(Panel(EntityType.Contact, selected: "Ben Cole"));
        Assert.Equal("Warning | This is no web address that can be opened.", ui.Seen.Single());
    }

    [UiFact]
    public void TheMapIsAskedToLocateTheItemsWithAnAddressFromTheUsersAddress()
    {
        Ui.Login();
        // Registers the maps stub; the finally block unregisters it again so later tests do not
        // see it.
        MapsModule.Register();
        var log = new StringWriter();
        // Trace output is collected in a string so the map request can be checked as text.
        var listener = new TextWriterTraceListener(log);
        Trace.Listeners.Add(listener);
        try
        {
            ISinglePanel panel = Panel(EntityType.Contact, selected: new[] { "Ben Cole", "Dora Eck" });
            SynchronizationContext context = SynchronizationContext.Current;
            // Without the WinForms context, the ShowMap task's continuations need not run on the
            // UI thread, which the blocking Wait below holds; the context is restored in finally.
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                Assert.True(ItemAction.ShowMap(panel).Wait(TimeSpan.FromSeconds(30)));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }
        finally
        {
            Trace.Listeners.Remove(listener);
            Framework.ModuleInfoCollection.InstanceOf().Unregister(ActionConstants.GoogleMaps);
        }
        // Only one of the two selected contacts is expected in the request, with the route
        // starting from the user's address.
        Assert.Contains("Map from Lindenallee 12, 10115 Berlin, Germany: Ben Cole at Hafenstr. 5, 20457 Hamburg, Germany" + Environment.NewLine, log.ToString());
    }

    [UiFact]
    public void TaskTemplatesCreateTheirTasksOnTheServerForUpToTheAllowedNumberOfItems()
    {
        var server = Ui.Login();
        ctrlBusinessPanel contacts = Panel(EntityType.Contact, selected: new[] { "Ben Cole", "Dora Eck" });
        using (var ui = new Ui().Answer(DialogResult.OK))
        {
            // A limit of 1 with two rows selected must trigger the refusal; finally restores 50
            // even if the command throws.
            Global.Global.TaskWorkFlowMaxEntityAllowed = 1;
            try
            {
                ItemAction.TaskTemplate(contacts);
            }
            finally
            {
                Global.Global.TaskWorkFlowMaxEntityAllowed = 50;
            }
            Assert.Equal("PELDEBEX | A task template can be applied to at most 1 items at a time.", ui.Seen.Single());
        }
        // The refused call must not have created any task.
        Assert.Empty(server.Data.Tasks);

        using (new Ui().Then<FrmTaskTemplateList>(m =>
               {
                   ((ListBox)m.Controls.Find("m_lstTemplates", true).Single()).SelectedIndex = 0;
                   Ui.Click(m, "btnOK");
               }))
            ItemAction.TaskTemplate(contacts);
        // Pairs each created task's subject with the last three digits of the item it is linked
        // to, e.g. "Send welcome pack 103".
        var created = server.Data.Relations.Where(m => m.LeftType == EntityType.Task && server.Data.Tasks.Any(t => t.Id == m.LeftId))
            .Select(m => $"{server.Data.Tasks.Single(t => t.Id == m.LeftId).Subject} {m.RightId.ToString().Substring(33)}");
        // Both template tasks are expected for each selected contact, item by item.
        Assert.Equal(new[] { "Send welcome pack 103", "Schedule first call 103", "Send welcome pack 105", "Schedule first call 105" }, created);
    }
}
