/*
 * Runs the two-panel main window. The top panel is the Entity business panel module, taken from
 * ModuleInfoCollection after the form registers itself as the shell. Picking exactly one project
 * there loads that project's related contacts into the bottom panel, which is created on the first
 * such pick. Prepare gives each panel its own context menu, whose commands act on that panel's
 * current selection, and lets items be dragged between the two panels. A drop goes through Drop,
 * which picks one of three EntityRelation moves and then reloads both panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Entity;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Client.Language;
using PELDEBEX.Library;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client;

/// <summary>
/// The main window: the user's contacts, companies or projects above, the participants of the project
/// selected there below; each panel's context menu runs the commands on its selection. It is the shell module.
/// </summary>
public class FrmMain : Form, IModule
{
    /// <summary>
    /// With horizontal orientation the panels sit one above the other: Panel1 holds the entity
    /// module and Panel2 holds first a placeholder label, then the participants panel.
    /// </summary>
    private readonly SplitContainer m_split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 260 };
    private readonly BusinessPanelModule m_topModule;
    /// <summary>
    /// Stays null until the first single-project selection, so BottomPanel returns null before
    /// then.
    /// </summary>
    private BusinessPanelModule m_bottomModule;

    public FrmMain()
    {
        // Reads the logged-in user's record, so Global.LoginUserId must already be set when the
        // form is constructed.
        Text = LanguageService.ProductName + " - " + UserDB.UserFromUserId(Global.Global.LoginUserId).Name;
        ClientSize = new Size(480, 560);
        Controls.Add(m_split);
        // Placeholder text shown until a project is picked; OnTopSelectionChanged clears it away.
        m_split.Panel2.Controls.Add(new Label { Name = "lblNoProject", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = LanguageService.GetString("Main.SelectProject") });
        ModuleInfoCollection.InstanceOf().Register(Target.Shell, this);
        // A direct cast: if the Entity module's primary module is not a BusinessPanelModule, this
        // throws InvalidCastException.
        m_topModule = (BusinessPanelModule)ModuleInfoCollection.InstanceOf()[ModuleName.Entity].PrimaryModule;
        m_topModule.ShowUI(true, m_split.Panel1);
        // The top panel gets its menu and drag-and-drop here; the bottom panel gets them when it
        // is created.
        Prepare(TopPanel);
        m_topModule.AddSupportedEvent(BusinessPanelModule.SelectedEntitiesChanged, OnTopSelectionChanged);
    }

    public ctrlBusinessPanel TopPanel => m_topModule.Panel;
    public ctrlBusinessPanel BottomPanel => m_bottomModule?.Panel;

    /// <summary>Shows the participants of the project selected above in the lower panel.</summary>
    private System.EventArgs OnTopSelectionChanged(string eventKey, object module, System.EventArgs args)
    {
        // Acts only when the selection has exactly one entity and that entity is a ProjectItem.
        // Selecting two projects, or one contact, leaves the bottom panel as it was.
        if (((MultiEntityArgs)args).Entities is { Length: 1 } entities && entities[0] is ProjectItem project)
        {
            // Names the project as parent and asks for the Contact entities linked to it by
            // EntityRelationType.Relation.
            var options = new LoadOptionsArgs(false, true, true, false, false, project, EntityRelationType.Relation, EntityType.Contact, null, "ctrlProjectParticipants");
            // On the first project the panel is built. On later ones the existing panel is
            // reloaded with the new options through LoadPanel.
            if (m_bottomModule == null)
            {
                // Removes the placeholder label so the new panel fills Panel2 alone.
                m_split.Panel2.Controls.Clear();
                m_bottomModule = new BusinessPanelModule(options);
                m_bottomModule.ShowUI(false, m_split.Panel2);
                Prepare(BottomPanel);
            }
            else BottomPanel.LoadPanel(options);
        }
        // The event handler signature expects EventArgs back; the same args are passed on
        // unchanged.
        return args;
    }

    /// <summary>Answers the shell's action: shows the upper panel's entities of the navigation bar item's type.</summary>
    public object PerformAction(string actionKey, object sender, System.EventArgs e)
    {
        // Only DisplayPanel with ShowNavBarItemArgs is handled; any other action does nothing and
        // the method returns null.
        if (actionKey == ActionList.DisplayPanel && e is ShowNavBarItemArgs args)
        {
            // Account maps to Company and Project maps to Project. Any other bar item type falls
            // to Contact.
            EntityType entityType = args.NavBarItemType switch
            {
                NavBarItemType.Account => EntityType.Company,
                NavBarItemType.Project => EntityType.Project,
                _ => EntityType.Contact
            };
            // Switches the upper panel to the chosen type and passes an empty list of items to
            // select.
            TopPanel.SelectItems(entityType, new List<IEntityItem>());
        }
        return null;
    }

    /// <summary>
    /// IModule member; it does nothing for this form, which is shown by Application.Run instead.
    /// </summary>
    public void ShowUI(bool activate, Control parent, bool fill = true)
    {
    }

    /// <summary>
    /// IModule member with an empty body, so handlers passed here are not stored.
    /// </summary>
    public void AddSupportedEvent(string eventKey, EventModuleHandler handler, bool raiseNow = false)
    {
    }

    /// <summary>Gives the panel its context menu and lets items be dragged onto the other panel's items.</summary>
    private void Prepare(ctrlBusinessPanel panel)
    {
        // Each panel gets its own menu, so every command's closure receives the panel it was
        // opened on.
        var menu = new ContextMenuStrip();
        // The enabled predicate is checked again every time the menu opens, so items follow the
        // current selection. With no predicate the item is always enabled.
        void Add(string key, Action<ctrlBusinessPanel> command, Func<ctrlBusinessPanel, bool> enabled = null)
        {
            ToolStripItem item = menu.Items.Add(LanguageService.GetString(key), null, (sender, e) => command(panel));
            // The resource key doubles as the item's Name, so items can be looked up by key.
            item.Name = key;
            // Each Add hooks one more Opening handler, so opening the menu runs one check per
            // item.
            menu.Opening += (sender, e) => item.Enabled = enabled == null || enabled(panel);
        }
        // Any needs at least one selected entity, One needs exactly one, and IsProject needs
        // exactly one that is a ProjectItem.
        Add("Main.Menu.AddToProject", AddToProject, Any);
        Add("Main.Menu.Print", Print, Any);
        Add("Main.Menu.ProjectStatus", EditStatus, IsProject);
        Add("Main.Menu.ProjectPercent", EditPercent, IsProject);
        // The duplicate commands ignore the panel's selection; ShowDuplicates refreshes the top
        // panel afterwards.
        Add("Main.Menu.ContactDuplicates", m => ShowDuplicates(typeof(ContactItem)));
        Add("Main.Menu.CompanyDuplicates", m => ShowDuplicates(typeof(CompanyItem)));
        // After the add, the same panel is reloaded with its current type and selection.
        Add("Main.Menu.AddItem", m => { ItemAction.AddItem(m); Refresh(m); });
        Add("Main.Menu.EditItem", m => ItemAction.EditItem(m), One);
        Add("Main.Menu.DeleteItem", m => ItemAction.DeleteItem(m), Any);
        // The lower panel lists the selected project's participants, so that panel is the one
        // reloaded.
        Add("Main.Menu.AddContactsToProject", m => { ItemAction.AddEntityToProject(m, EntityType.Contact); Refresh(BottomPanel); }, IsProject);
        Add("Main.Menu.AddCompaniesToProject", m => { ItemAction.AddEntityToProject(m, EntityType.Company); Refresh(BottomPanel); }, IsProject);
        Add("Main.Menu.NewLetter", m => ItemAction.NewLetter(m), One);
        Add("Main.Menu.NewLetterOther", m => ItemAction.NewLetterOther(m), One);
        // The default letter template is read when the command runs, not when the menu is built.
        Add("Main.Menu.NewLetterToProject", m => ItemAction.NewLetterToProject(m, ServerProvider.Server.MSWordTemplateDB.ReadDefault(MSWordTemplateType.Letter)), IsProject);
        Add("Main.Menu.NewLetterToProjectMember", m => ItemAction.NewLetterToProjectMember(m, ServerProvider.Server.MSWordTemplateDB.ReadDefault(MSWordTemplateType.Letter)), Any);
        Add("Main.Menu.NewEmail", m => ItemAction.NewEmail(m), Any);
        Add("Main.Menu.NewEmailOthers", m => ItemAction.NewEmailOthers(m), One);
        // IsProject guarantees that the first and only selected entity is the project.
        Add("Main.Menu.NewEmailToProject", m => ItemAction.NewEmailToProject(m, m.SelectedEntities[0]), IsProject);
        Add("Main.Menu.NewBulkEmail", m => ItemAction.NewBulkEmail(m), Any);
        Add("Main.Menu.NewSMS", m => ItemAction.NewSMS(m), Any);
        Add("Main.Menu.NewBulkSMS", m => ItemAction.NewBulkSMS(m), Any);
        Add("Main.Menu.NewPhoneCall", m => ItemAction.NewPhoneCall(m), One);
        Add("Main.Menu.NewAppointment", m => ItemAction.NewAppointment(m), Any);
        // The shared appointment is made on behalf of the logged-in user.
        Add("Main.Menu.NewSharedAppointment", m => ItemAction.NewSharedAppointment(m, Global.Global.LoginUserId), Any);
        Add("Main.Menu.NewNote", m => ItemAction.NewNote(m), Any);
        Add("Main.Menu.NewRoster", m => ItemAction.NewRoster(m), Any);
        Add("Main.Menu.AddRosterMember", m => ItemAction.AddRosterMember(m), Any);
        Add("Main.Menu.NewOpportunity", m => ItemAction.NewOpportunity(m), Any);
        Add("Main.Menu.NewTask", m => ItemAction.NewTask(m), Any);
        Add("Main.Menu.TaskTemplate", m => ItemAction.TaskTemplate(m), Any);
        Add("Main.Menu.NewEstimate", m => ItemAction.NewEstimate(m), Any);
        Add("Main.Menu.NewInvoice", m => ItemAction.NewInvoice(m), Any);
        Add("Main.Menu.NewWaybill", m => ItemAction.NewWaybill(m), Any);
        Add("Main.Menu.NewTicket", m => ItemAction.NewTicket(m), Any);
        Add("Main.Menu.ShowSummary", m => ItemAction.ShowSummary(m), One);
        Add("Main.Menu.Facebook", m => ItemAction.Facebook(m), One);
        Add("Main.Menu.Twitter", m => ItemAction.Twitter(m), One);
        Add("Main.Menu.LinkedIn", m => ItemAction.LinkedIn(m), One);
        Add("Main.Menu.ShowWebsite", m => ItemAction.ShowWebsite(m), One);
        Add("Main.Menu.ShowMap", m => ItemAction.ShowMap(m), Any);
        Add("Main.Menu.CopyEmailAddress", m => ItemAction.CopyEmailAddress(m), Any);
        // Disable passes true and Enable passes false to the same EnableDisable call.
        Add("Main.Menu.Disable", m => ItemAction.EnableDisable(m, true), Any);
        Add("Main.Menu.Enable", m => ItemAction.EnableDisable(m, false), Any);
        panel.ContextMenuStrip = menu;

        // Single throws InvalidOperationException unless the panel has exactly one direct ListView
        // child.
        ListView list = panel.Controls.OfType<ListView>().Single();
        list.AllowDrop = true;
        // The drag data is the source panel itself, not the dragged item. The drop side reads the
        // whole selection from it.
        list.ItemDrag += (sender, e) => list.DoDragDrop(panel, DragDropEffects.Move);
        // Move is shown only when the data is a different panel and the pointer is over an item
        // tagged with an IEntityItem. Dragging within one panel, or onto empty space, shows None.
        list.DragOver += (sender, e) => e.Effect = e.Data.GetData(typeof(ctrlBusinessPanel)) is ctrlBusinessPanel source && source != panel && ItemAt(list, e) != null ? DragDropEffects.Move : DragDropEffects.None;
        list.DragDrop += (sender, e) =>
        {
            // The same three checks run again at drop time before Drop is called.
            if (e.Data.GetData(typeof(ctrlBusinessPanel)) is ctrlBusinessPanel source && source != panel && ItemAt(list, e) is IEntityItem target) Drop(source, panel, target);
        };
    }

    private static bool Any(ctrlBusinessPanel panel) => panel.SelectedEntities.Count > 0;

    private static bool One(ctrlBusinessPanel panel) => panel.SelectedEntities.Count == 1;

    private static bool IsProject(ctrlBusinessPanel panel) => panel.SelectedEntities.Count == 1 && panel.SelectedEntities[0] is ProjectItem;

    private static IEntityItem ItemAt(ListView list, DragEventArgs e)
    {
        // DragEventArgs carries screen coordinates; they are turned into list coordinates before
        // the hit test.
        Point point = list.PointToClient(new Point(e.X, e.Y));
        // Returns null when no item is under the point or its Tag is not an IEntityItem.
        return list.GetItemAt(point.X, point.Y)?.Tag as IEntityItem;
    }

    /// <summary>Runs the move use case that fits what is dragged from the source panel onto the target item.</summary>
    public void Drop(ctrlBusinessPanel source, ctrlBusinessPanel target, IEntityItem targetItem)
    {
        // The whole source selection moves, not just the item that started the drag.
        IList<IEntityItem> items = source.SelectedEntities;
        // An empty selection changes nothing and skips the refresh.
        if (items.Count == 0) return;
        // The first item alone decides the case. Projects dragged onto a contact go to
        // MoveProjectToEntity. Contacts dragged out of a panel whose parent is a project go to
        // MoveEntityFromProject. Anything else goes to MoveEntity.
        if (items[0].EntityType == EntityType.Project)
            EntityRelation.MoveProjectToEntity(target, items, source.ParentEntity, targetItem, source.ParentRelation);
        else if (source.ParentEntity.EntityType == EntityType.Project)
            EntityRelation.MoveEntityFromProject(target, items, source.ParentEntity, targetItem, source.ParentRelation);
        else
            EntityRelation.MoveEntity(target, items, source.ParentEntity, targetItem, source.ParentRelation);
        // Both panels are reloaded because the move changes what each one lists.
        Refresh(source);
        Refresh(target);
    }

    /// <summary>
    /// Reloads a panel with its own entity type and re-selects what was selected.
    /// </summary>
    private static void Refresh(ctrlBusinessPanel panel) => panel.SelectItems(panel.PanelEntityType, panel.SelectedEntities);

    private void ShowDuplicates(Type entityItemType)
    {
        using Form form = new FrmDuplicateManagerFactory().CreateFrmDuplicateManager(entityItemType);
        // Modal and disposed by the using; the top panel is reloaded afterwards to show whatever
        // the dialog changed.
        form.ShowDialog(this);
        Refresh(TopPanel);
    }

    private void Print(ctrlBusinessPanel panel)
    {
        // PrintWorker returns an HTML fragment; it is wrapped in html and body tags before saving.
        string html = new PrintWorker().Run(panel.SelectedEntities, true, true, this);
        // The name has one-second resolution, and WriteAllText overwrites, so two prints in the
        // same second share one file.
        string path = Path.Combine(Path.GetTempPath(), $"PELDEBEX print {DateTime.Now:yyyyMMdd-HHmmss}.html");
        File.WriteAllText(path, "<html><body>" + html + "</body></html>");
        try
        {
            // Opens the file with whatever program the system links to it.
            Process.Start(path);
        }
        catch (Exception ex) when (ex is Win32Exception or FileNotFoundException)
        {
            // If it can't be opened, the user is told the path instead; the file stays in the temp
            // folder either way.
            PELDEBEXMessageBox.Show(this, LanguageService.GetString("Main.PrintSaved", path), LanguageService.ProductName);
        }
    }

    private void EditStatus(ctrlBusinessPanel panel)
    {
        // A fresh copy is read from the server. The dialog works on this object, and it is sent
        // back only on OK.
        ProjectLong projectLong = ProjectDB.Read(panel.SelectedEntities[0].Id);
        using var form = new FrmEditStatus(projectLong);
        if (form.ShowDialog(this) == DialogResult.OK) ProjectDB.Update(this, projectLong);
    }

    private void EditPercent(ctrlBusinessPanel panel)
    {
        ProjectLong projectLong = ProjectDB.Read(panel.SelectedEntities[0].Id);
        // The dialog gets only the Project part, but on OK the whole projectLong is saved.
        using var form = new FrmEditPercent(projectLong.Project);
        if (form.ShowDialog(this) == DialogResult.OK) ProjectDB.Update(this, projectLong);
    }

    private void AddToProject(ctrlBusinessPanel panel)
    {
        // The selection is taken before the dialog opens.
        IList<IEntityItem> items = panel.SelectedEntities;
        using var form = new Entity.FrmAddToProject(string.Empty);
        // Cancel leaves everything as it was.
        if (form.ShowDialog(this) != DialogResult.OK) return;
        // Shares the selected items, with the panel's entity type, into the project chosen in the
        // dialog.
        new ShareProjectWorker(form.ProjectId, form.ProjectName).Run(new ShareProjectArgs(items, panel.PanelEntityType), true, true, this);
        // The top panel is reloaded whichever panel's menu was used.
        Refresh(TopPanel);
    }
}
