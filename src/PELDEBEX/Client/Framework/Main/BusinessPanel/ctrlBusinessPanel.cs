/*
 * Lists the entities linked to a parent entity by one relation, for one entity type at a time,
 * with a drop-down to switch between the types that LoadPanel offers. LoadPanel stores the parent,
 * the relation and the types, then selects the first type; the drop-down's change handler then
 * calls LoadItems, which reads the linked ids and fills the list. Each list row keeps its
 * IEntityItem in Tag, and SelectedEntities, SelectItems and DeleteItem read it back from there.
 * The set of greyed-out entities outlives reloads, so each row's colour is worked out from it
 * whenever a row is added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Data;
using PELDEBEX.Client.Framework.Interface;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.Config;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel;

/// <summary>
/// The business panel: lists the entities of one type related to its parent entity under its relation,
/// with a switch between the types it was asked to show.
/// </summary>
public class ctrlBusinessPanel : UserControl, ISinglePanel
{
    /// <summary>
    /// Each item is a boxed EntityType, shown by its name through the Format handler; hidden by
    /// LoadPanel when fewer than two types are offered.
    /// </summary>
    private readonly ComboBox m_cboEntityType = new ComboBox { Name = "m_cboEntityType", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true };
    private readonly ListView m_lvwItems = new ListView
    {
        Name = "m_lvwItems", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false,
        HeaderStyle = ColumnHeaderStyle.Nonclickable, SmallImageList = ControlIconList.ImageList
    };
    /// <summary>
    /// Greyed-out entities, filled only by EnableDisable and kept across reloads so that LoadItems
    /// can colour new rows.
    /// </summary>
    private readonly HashSet<ServerCluster.Object.Entity> m_disabled = new HashSet<ServerCluster.Object.Entity>();
    /// <summary>
    /// Null unless LoadPanel was given relations; ChildPanelRelations then falls back to the
    /// defaults for the shown type.
    /// </summary>
    private IDictionary<EntityType, IList<EntityRelationType>> m_childPanelRelations;

    public ctrlBusinessPanel()
    {
        Name = nameof(ctrlBusinessPanel);
        m_lvwItems.Columns.Add(LanguageService.GetString("Common.Name"));
        // Keeps the only column 4 pixels narrower than the list, but never under 60; a client
        // width of 40 gives 60.
        m_lvwItems.Resize += (sender, e) => m_lvwItems.Columns[0].Width = Math.Max(m_lvwItems.ClientSize.Width - 4, 60);
        m_lvwItems.SelectedIndexChanged += (sender, e) => SelectedEntitiesChanged?.Invoke(this, System.EventArgs.Empty);
        // Shows the plural, capitalised name of the type.
        m_cboEntityType.Format += (sender, e) => e.Value = Library.ClientLibrary.Entity.GetEntityName((EntityType)e.ListItem, false);
        // Any change of type, by the user or by code, reloads the list.
        m_cboEntityType.SelectedIndexChanged += (sender, e) => LoadItems();
        // Controls added later are docked first, so the drop-down, added last, takes the top and
        // the list fills the rest.
        Controls.Add(m_lvwItems);
        Controls.Add(m_cboEntityType);
    }

    public event EventHandler SelectedEntitiesChanged;

    /// <summary>
    /// Builds a new list on each call from the rows' Tags; it is empty when nothing is selected.
    /// </summary>
    public IList<IEntityItem> SelectedEntities => m_lvwItems.SelectedItems.Cast<ListViewItem>().Select(m => (IEntityItem)m.Tag).ToList();
    /// <summary>
    /// None while no type is selected, and LoadItems then leaves the list empty.
    /// </summary>
    public EntityType PanelEntityType => m_cboEntityType.SelectedItem is EntityType entityType ? entityType : EntityType.None;
    public IEntityItem ParentEntity { get; private set; }
    public EntityRelationType ParentRelation { get; private set; }
    public IDictionary<EntityType, IList<EntityRelationType>> ChildPanelRelations => m_childPanelRelations ?? ChildRelations.Of(PanelEntityType);

    /// <summary>Lists what the options ask for.</summary>
    public void LoadPanel(LoadOptionsArgs options)
    {
        if (options.Name != null) Name = options.Name;
        // Without a parent, the current user is the parent; without a relation, Belong is used.
        ParentEntity = options.ParentEntity ?? UserDB.CurrentUser();
        ParentRelation = options.ParentRelation ?? EntityRelationType.Belong;
        m_childPanelRelations = options.ChildPanelRelations;
        m_lvwItems.MultiSelect = !options.SingleSelect;
        m_cboEntityType.Items.Clear();
        foreach (EntityType entityType in options.EntityTypes) m_cboEntityType.Items.Add(entityType);
        m_cboEntityType.Visible = m_cboEntityType.Items.Count > 1;
        // Selecting the first type fires the change handler, which loads the list.
        if (m_cboEntityType.Items.Count > 0) m_cboEntityType.SelectedIndex = 0;
    }

    /// <summary>Shows the entities of the type, read anew, and selects the items among them.</summary>
    public void SelectItems(EntityType entityType, IList<IEntityItem> items)
    {
        // Changing the type reloads through the change handler; otherwise the list is reloaded
        // here, so it is read anew even when the type stays the same or isn't offered.
        if (entityType != PanelEntityType && m_cboEntityType.Items.Contains(entityType)) m_cboEntityType.SelectedItem = entityType;
        else LoadItems();
        var wanted = new HashSet<ServerCluster.Object.Entity>(items.Select(m => m.Entity));
        // Matches by Entity rather than by reference, because the reload built new items; every
        // row not wanted is deselected, and each change can raise SelectedEntitiesChanged.
        foreach (ListViewItem listItem in m_lvwItems.Items) listItem.Selected = wanted.Contains(((IEntityItem)listItem.Tag).Entity);
        // Scrolls the first selected row into view; does nothing when no row is selected.
        m_lvwItems.SelectedItems.Cast<ListViewItem>().FirstOrDefault()?.EnsureVisible();
    }

    public void DeleteItem(IEntityItem entity)
    {
        // Deletes through EntityRelationDB first, then removes every row for the same entity;
        // ToList keeps the removal from changing the collection while it is being enumerated.
        EntityRelationDB.DeleteEntity(this, entity);
        foreach (ListViewItem listItem in m_lvwItems.Items.Cast<ListViewItem>().Where(m => ((IEntityItem)m.Tag).Entity.Equals(entity.Entity)).ToList())
            m_lvwItems.Items.Remove(listItem);
    }

    /// <summary>Shows the entities greyed out, or as usual again.</summary>
    public void EnableDisable(EntityType entityType, IList<Guid> entityIds, bool ifDisable)
    {
        foreach (Guid id in entityIds)
        {
            // Adding an entity twice, or removing one that isn't there, has no effect.
            if (ifDisable) m_disabled.Add(new ServerCluster.Object.Entity(entityType, id));
            else m_disabled.Remove(new ServerCluster.Object.Entity(entityType, id));
        }
        // Recolours every row, not only the ones whose ids were passed.
        foreach (ListViewItem listItem in m_lvwItems.Items) listItem.ForeColor = ItemColor((IEntityItem)listItem.Tag);
    }

    private void LoadItems()
    {
        m_lvwItems.BeginUpdate();
        m_lvwItems.Items.Clear();
        if (PanelEntityType != EntityType.None)
        {
            // Ids of entities of the shown type linked to the parent by ParentRelation.
            Guid[] ids = EntityRelationDB.ListAllIds(ParentEntity.EntityType, ParentEntity.Id, PanelEntityType, ParentRelation);
            foreach (IEntityItem item in EntityItems.Read(PanelEntityType, ids).OrderBy(m => m.Name))
            {
                // Contacts and companies get icons; -1 leaves other rows without an image.
                int image = item.EntityType == EntityType.Contact ? ControlIconList.Contact : item.EntityType == EntityType.Company ? ControlIconList.Company : -1;
                m_lvwItems.Items.Add(new ListViewItem(item.Name, image) { Tag = item, ForeColor = ItemColor(item) });
            }
        }
        m_lvwItems.EndUpdate();
        // Raised after every reload, because clearing the list dropped the old selection.
        SelectedEntitiesChanged?.Invoke(this, System.EventArgs.Empty);
    }

    private Color ItemColor(IEntityItem item) => m_disabled.Contains(item.Entity) ? SystemColors.GrayText : SystemColors.WindowText;
}
