using System.Windows.Forms;
using PELDEBEX.Client.Framework.Main.BusinessPanel.Enums;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Client.Framework.Sys;
using PELDEBEX.Library;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel;

/// <summary>
/// The business panel module: shows a <see cref="ctrlBusinessPanel"/>, raises "selected entities changed"
/// with the panel's selection and selects items on the select-items action.
/// </summary>
public class BusinessPanelModule : IModule
{
    public static readonly string SelectedEntitiesChanged = "Main.BusinessPanel.EventKeys." + EventKeys.SelectedEntitiesChanged;

    private readonly LoadOptionsArgs m_options;
    private readonly ModuleEvents m_events = new ModuleEvents();

    public BusinessPanelModule(LoadOptionsArgs options)
    {
        m_options = options;
    }

    /// <summary>Registers the module under its key, listing the user's contacts, companies and projects; more panels are created from it.</summary>
    public static void Register() => ModuleInfoCollection.InstanceOf().Register(ModuleName.Entity,
        new BusinessPanelModule(new LoadOptionsArgs(true, true, true, false, false)), options => new BusinessPanelModule((LoadOptionsArgs)options));

    /// <summary>The module's panel, once shown.</summary>
    public ctrlBusinessPanel Panel { get; private set; }

    public void ShowUI(bool activate, Control parent, bool fill = true)
    {
        if (Panel == null)
        {
            Panel = new ctrlBusinessPanel();
            Panel.SelectedEntitiesChanged += (sender, e) => m_events.Raise(SelectedEntitiesChanged, this, new MultiEntityArgs(Panel.SelectedEntities));
            Panel.LoadPanel(m_options);
        }
        Panel.Dock = fill ? DockStyle.Fill : DockStyle.None;
        parent.Controls.Add(Panel);
        if (activate) Panel.Focus();
    }

    public void AddSupportedEvent(string eventKey, EventModuleHandler handler, bool raiseNow = false)
    {
        m_events.Add(eventKey, handler);
        if (raiseNow && Panel != null && eventKey == SelectedEntitiesChanged) handler(eventKey, this, new MultiEntityArgs(Panel.SelectedEntities));
    }

    public object PerformAction(string actionKey, object sender, System.EventArgs e)
    {
        if (actionKey == ActionList.BusinessPanelSelectItems && e is SelectItemsArgs args) Panel?.SelectItems(args.EntityType, args.Items);
        return null;
    }
}
