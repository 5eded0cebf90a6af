/*
 * Shows a dialog where the user picks companies or contacts in an embedded selection module and
 * moves them into a participant list, then adds that list to a project when OK is clicked. The
 * constructor builds the controls, loads the selection module into the left panel and then wires
 * the events. Each selection event from the module replaces m_selectedEntities and sets whether
 * Add is enabled. Add turns that selection into tree nodes whose Tag holds the entity item,
 * skipping any entity already listed or already stored as a participant. OK gathers every node's
 * Tag and passes the array to XCE.AddMemberToProject, and a language change re-runs setText to
 * refresh the captions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.Framework.Interface;
using PELDEBEX.ServerCluster.Object;

using Xar = PELDEBEX.Client.Access.Cache.Shared;
using XCE = PELDEBEX.Client.Entity.EntityRelation;
using XConfig = PELDEBEX.Client.Config;
using XCT = PELDEBEX.Library.ClientLibrary;
using XF = PELDEBEX.Client.Framework;
using XFB = PELDEBEX.Client.Framework.Business;
using XFM = PELDEBEX.Client.Framework.Main.BusinessPanel;
using XFMB = PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using XG = PELDEBEX.Client.Global.Global;
using XII = PELDEBEX.Client.Icon.ControlIconList;
using XLAN = PELDEBEX.Client.Language;
using XMB = PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox;

namespace PELDEBEX.Client.Entity
{
    /// <summary>
    ///     Allows the user to add existing businesses or contacts to a project
    /// </summary>
    public sealed class FrmAddProjectMember : XtraForm
    {
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Panel m_pnlBusinessPanel;
        private DevExpress.XtraEditors.SimpleButton btnRemove;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.Windows.Forms.GroupBox grpSeparator;
        private System.Windows.Forms.Label lblAvailable;
        private System.Windows.Forms.Label lblParticipants;
        private DevExpress.XtraTreeList.TreeList m_lvwParticipants;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;

        private readonly System.ComponentModel.Container components;
        /// <summary>
        /// Set by LoadSelectionModule. addControlEvents subscribes to it, so it must be set before
        /// the events are wired.
        /// </summary>
        private XF.IModule m_selectionModule;                    //Module which contains UI for contact or company selection
        /// <summary>
        /// Read by IsAlreadyMember to look up the stored participants, by SaveChanges as the target
        /// of the new members, and for the project name in the duplicate warning.
        /// </summary>
        private readonly PELDEBEX.Client.Framework.Business.ProjectItem m_projectItem;       //The project to use when associating members
        private readonly ISinglePanel m_sender;             //Panel of the project


        //Holds the selection created by the EntitySelection Module for Associating project members
        private System.Collections.Generic.IList<PELDEBEX.Client.Framework.Business.IEntityItem> m_selectedEntities;

        #region Constructors
        /// <summary>
        /// Default Constructor.  Initializes the control on the business panel
        /// </summary>
        /// <param name="projectItem">The project to use when associating Members</param>
        /// <param name="sender">The panel that opened this form</param>
        /// <param name="itemType">Specifies which module to show (company or contact)</param>
        public FrmAddProjectMember(Client.Framework.Business.ProjectItem projectItem, ISinglePanel sender, PELDEBEX.ServerCluster.Object.EntityType itemType)
        {
            // Must run first, because LoadSelectionModule uses the panel, buttons and tree list
            // created here.
            InitializeComponent();
            m_projectItem = projectItem;
            m_sender = sender;

            // Must come before addControlEvents, which calls m_selectionModule.AddSupportedEvent;
            // reversing the two would dereference a null module.
            LoadSelectionModule(itemType);
            addControlEvents();
        }

        /// <summary>
        /// Loads the correct control onto the form to allow user to associate contacts or companies
        /// </summary>
        /// <param name="entityType">Specifies whether to load the contact or company selection control</param>
        private void LoadSelectionModule(EntityType entityType)
        {
            SuspendLayout();
            // Gives the tree list the image list that the XII.Contact and XII.Company indexes in
            // AddEntities refer to.
            m_lvwParticipants.SelectImageList = XII.ImageList;

            // At most one flag is true. For any type other than Contact or Company, both flags go
            // to the module as false.
            bool showContacts = entityType == EntityType.Contact;
            bool showCompanies = entityType == EntityType.Company;

            // The module is looked up by a name taken from StringTable, and the company and
            // contact flags are passed in that order inside LoadOptionsArgs. It is then shown
            // inside m_pnlBusinessPanel.
            m_selectionModule = Framework.ModuleInfoCollection.InstanceOf()[StringTable.Get(2746)].CreateModule(new XFMB.LoadOptionsArgs(false, showCompanies, showContacts, false, false, null, null, null, null, null), false);
            m_selectionModule.ShowUI(false, m_pnlBusinessPanel, true);
            // Both buttons stay off until UpdateButtonStates sees a module selection or a change
            // in the participant selection.
            btnAdd.Enabled = false;
            btnRemove.Enabled = false;
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // Replaces the designer's placeholder captions with localized text. The same method
            // runs again on every language change.
            setText();
            ResumeLayout(false);
        }
        #endregion

        #region Form UI Events
        /// <summary>
        /// Adds the UI event handlers
        /// </summary>
        private void addControlEvents()
        {
            btnAdd.Click += new EventHandler(btnAdd_Click);
            btnRemove.Click += new EventHandler(btnRemove_Click);
            btnOk.Click += new EventHandler(btnOk_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            m_lvwParticipants.SelectionChanged += new EventHandler(m_lvwParticipants_SelectionChanged);
            // Subscribes to the module event whose name comes from StringTable. Its handler is the
            // only place m_selectedEntities gets assigned.
            m_selectionModule.AddSupportedEvent(StringTable.Get(2838), new XF.EventModuleHandler(OnSelectionModuleEvent), false);
            // Unsubscribed in Dispose, so the language service does not keep calling a disposed
            // form.
            XLAN.LanguageService.LanguageChanged += new XLAN.LanguageChangedDlg(LanguageService_LanguageChanged);
        }

        /// <summary>
        /// Event which is raised when the user changes the selection on the left side
        /// </summary>
        /// <param name="eventName">Name of Module</param>
        /// <param name="module">Referance to the Module that raised the event</param>
        /// <param name="args">Arguments</param>
        private System.EventArgs OnSelectionModuleEvent(string eventName, object module, System.EventArgs args)
        {
            // Ignores events raised by any other module. Both paths return null, so the raiser
            // never gets arguments back.
            if (module != m_selectionModule)
            {
                return null;
            }

            // A direct cast, so arguments of another type from this module would throw
            // InvalidCastException.
            XFMB.MultiEntityArgs entityArgs = (XFMB.MultiEntityArgs)args;
            m_selectedEntities = entityArgs.Entities;
            UpdateButtonStates();

            return null;
        }

        /// <summary>
        /// Manages the state of the buttons on the UI
        /// </summary>
        private void UpdateButtonStates()
        {
            #region Add button
            if (m_selectedEntities.Count == 0)
            {
                btnAdd.Enabled = false;
            }
            else
            {
                // Only the first selected item's type decides. For example, a selection of a
                // Company followed by some other type still enables Add, and AddEntities then
                // appends every item in it.
                EntityType entityType = m_selectedEntities[0].EntityType;
                if (entityType != EntityType.Company && entityType != EntityType.Contact)
                {
                    btnAdd.Enabled = false;
                }
                else
                {
                    btnAdd.Enabled = true;
                }
            }
            #endregion

            #region Remove button
            // Enabled while at least one participant row is selected, since the tree list allows
            // multi-select.
            btnRemove.Enabled = m_lvwParticipants.Selection.Count != 0;
            #endregion
        }

        /// <summary>
        /// Adds the list of entityItems to the UI
        /// </summary>
        /// <param name="entities">List of entityItems to add</param>
        private void AddEntities(IList<XFB.IEntityItem> entities)
        {
            // Each entity is checked on its own. A duplicate produces its own warning and is
            // skipped, while the rest of the selection is still added.
            foreach (XFB.IEntityItem entity in entities)
            {
                if (IsAlreadyMember(entity))
                {
                    // The warning text is formatted with the entity's name and the project's name.
                    XMB.Show(XG.FrmMain, XLAN.LanguageService.GetString(StringTable.Get(672), entity.Name, m_projectItem.ProjectName), XLAN.LanguageService.GetString(StringTable.Get(758)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    continue;
                }

                TreeListNode tln = m_lvwParticipants.AppendNode(new object[] { entity.Name }, null);
                // Tag holds entity.Clone() rather than the selection's own item. IsAlreadyMember
                // and SaveChanges read the entity back from this Tag.
                tln.Tag = entity.Clone();

                // Entities of any other type are added without an icon.
                if (entity.EntityType == EntityType.Contact)
                {
                    tln.ImageIndex = XII.Contact;
                    tln.SelectImageIndex = XII.Contact;
                }
                else if (entity.EntityType == EntityType.Company)
                {
                    tln.ImageIndex = XII.Company;
                    tln.SelectImageIndex = XII.Company;
                }
            }
        }

        /// <summary>
        /// Determines whether the specifieds entity is already attached to this project
        /// </summary>
        /// <param name="entity">Entity to determine if exists already</param>
        /// <returns>True indicates the specified entity is already part of this project, otherwise returns False</returns>
        private bool IsAlreadyMember(XFB.IEntityItem entity)
        {
            // First checks the participants added in this dialog. Equality is by the Entity value,
            // not by the item object or its name.
            foreach (TreeListNode node in m_lvwParticipants.Nodes)
            {
                XFB.IEntityItem listed = (XFB.IEntityItem)node.Tag;

                if (entity.Entity.Equals(listed.Entity))
                {
                    return true;
                }
            }

            // Then asks the project store for existing participants of the same entity type. This
            // query runs once for every entity being added.
            foreach (XFB.IEntityItem participant in Xar.ProjectDB.FindProjectParticipants(m_projectItem.Id, entity.EntityType))
            {
                if (entity.Entity.Equals(participant.Entity))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Saves the current changes in the UI
        /// </summary>
        private void SaveChanges()
        {
            // Existing participants are rejected when added, so this list holds only the members
            // added in this dialog. With no nodes, an empty array is still passed.
            List<XFB.IEntityItem> lst = new List<PELDEBEX.Client.Framework.Business.IEntityItem>();

            foreach (TreeListNode node in m_lvwParticipants.Nodes)
            {
                lst.Add((XFB.IEntityItem)node.Tag);
            }

            // The form itself is passed as the first argument along with the project and the new
            // members.
            XCE.AddMemberToProject(this, m_projectItem, lst.ToArray());
        }
        #endregion

        #region Dispose
        /// <summary>
        ///     Disposing
        /// </summary>
        /// <param name="disposing">
        ///     true to release both managed and unmanaged resources;
        ///     false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing a newly created delegate works because delegate equality compares the
                // target object and the method.
                XLAN.LanguageService.LanguageChanged -= new XLAN.LanguageChangedDlg(LanguageService_LanguageChanged);
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Forms Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAddProjectMember));
            this.lblDescription = new System.Windows.Forms.Label();
            this.m_pnlBusinessPanel = new System.Windows.Forms.Panel();
            this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.grpSeparator = new System.Windows.Forms.GroupBox();
            this.lblAvailable = new System.Windows.Forms.Label();
            this.lblParticipants = new System.Windows.Forms.Label();
            this.m_lvwParticipants = new DevExpress.XtraTreeList.TreeList();
            this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_lvwParticipants)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(16, 16);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(592, 16);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "Select a Contact or a Company to add to this project.";
            // 
            // m_pnlBusinessPanel
            // 
            this.m_pnlBusinessPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlBusinessPanel.Location = new System.Drawing.Point(16, 64);
            this.m_pnlBusinessPanel.Name = "m_pnlBusinessPanel";
            this.m_pnlBusinessPanel.Size = new System.Drawing.Size(372, 338);
            this.m_pnlBusinessPanel.TabIndex = 3;
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Location = new System.Drawing.Point(400, 224);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(40, 24);
            this.btnRemove.TabIndex = 7;
            this.btnRemove.Text = "<<";
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(400, 192);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(40, 24);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = ">>";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.Location = new System.Drawing.Point(260, 438);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(84, 28);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(352, 438);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(84, 28);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            // 
            // grpSeparator
            // 
            this.grpSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                      | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSeparator.Location = new System.Drawing.Point(0, 422);
            this.grpSeparator.Name = "grpSeparator";
            this.grpSeparator.Size = new System.Drawing.Size(694, 3);
            this.grpSeparator.TabIndex = 11;
            this.grpSeparator.TabStop = false;
            // 
            // lblAvailable
            // 
            this.lblAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAvailable.AutoSize = true;
            this.lblAvailable.Location = new System.Drawing.Point(16, 48);
            this.lblAvailable.Name = "lblAvailable";
            this.lblAvailable.Size = new System.Drawing.Size(99, 13);
            this.lblAvailable.TabIndex = 14;
            this.lblAvailable.Text = "Available Contacts";
            // 
            // lblParticipants
            // 
            this.lblParticipants.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                      | System.Windows.Forms.AnchorStyles.Right)));
            this.lblParticipants.AutoSize = true;
            this.lblParticipants.Location = new System.Drawing.Point(451, 48);
            this.lblParticipants.Name = "lblParticipants";
            this.lblParticipants.Size = new System.Drawing.Size(67, 13);
            this.lblParticipants.TabIndex = 15;
            this.lblParticipants.Text = "Participants";
            // 
            // m_lvwParticipants
            // 
            this.m_lvwParticipants.AllowDrop = true;
            this.m_lvwParticipants.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lvwParticipants.Appearance.Empty.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.Empty.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.EvenRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.EvenRow.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.FocusedCell.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.FocusedCell.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.FocusedRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.FocusedRow.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.FooterPanel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.FooterPanel.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.GroupButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_lvwParticipants.Appearance.GroupButton.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.GroupButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_lvwParticipants.Appearance.GroupButton.Options.UseBackColor = true;
            this.m_lvwParticipants.Appearance.GroupButton.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.GroupButton.Options.UseForeColor = true;
            this.m_lvwParticipants.Appearance.GroupFooter.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.GroupFooter.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.HideSelectionRow.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.HorzLine.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.HorzLine.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.OddRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.OddRow.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.Preview.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.Preview.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.Row.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.Row.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.SelectedRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.SelectedRow.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.TreeLine.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.TreeLine.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.VertLine.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lvwParticipants.Appearance.VertLine.Options.UseFont = true;
            this.m_lvwParticipants.Appearance.VertLine.Options.UseTextOptions = true;
            this.m_lvwParticipants.Appearance.VertLine.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.m_lvwParticipants.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colName});
            this.m_lvwParticipants.Location = new System.Drawing.Point(454, 64);
            this.m_lvwParticipants.Name = "m_lvwParticipants";
            this.m_lvwParticipants.OptionsBehavior.Editable = false;
            this.m_lvwParticipants.OptionsNavigation.MoveOnEdit = false;
            this.m_lvwParticipants.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_lvwParticipants.OptionsSelection.MultiSelect = true;
            this.m_lvwParticipants.OptionsView.ShowButtons = false;
            this.m_lvwParticipants.OptionsView.ShowHorzLines = false;
            this.m_lvwParticipants.OptionsView.ShowIndicator = false;
            this.m_lvwParticipants.OptionsView.ShowRoot = false;
            this.m_lvwParticipants.OptionsView.ShowVertLines = false;
            this.m_lvwParticipants.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedCell;
            this.m_lvwParticipants.Size = new System.Drawing.Size(224, 312);
            this.m_lvwParticipants.TabIndex = 40;
            // 
            // colName
            // 
            this.colName.Caption = "Name";
            this.colName.FieldName = "Name";
            this.colName.MinWidth = 27;
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.AllowMove = false;
            this.colName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.colName.OptionsColumn.ReadOnly = true;
            this.colName.OptionsColumn.ShowInCustomizationForm = false;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 155;
            // 
            // FrmAddProjectMember
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(692, 474);
            this.Controls.Add(this.m_lvwParticipants);
            this.Controls.Add(this.m_pnlBusinessPanel);
            this.Controls.Add(this.lblParticipants);
            this.Controls.Add(this.lblAvailable);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpSeparator);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(532, 408);
            this.Name = "FrmAddProjectMember";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Participants For \'{0}\'";
            ((System.ComponentModel.ISupportInitialize)(this.m_lvwParticipants)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Adds an entity to the ListView
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            AddEntities(m_selectedEntities);
            UpdateButtonStates();
        }

        /// <summary>
        /// Removes an item(s) from the ListView
        /// </summary>
        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            // Walks the selection from the end so that removing a node does not shift entries that
            // have not been visited yet.
            for (int i = m_lvwParticipants.Selection.Count - 1; i >= 0; i--)
            {
                m_lvwParticipants.Nodes.Remove(m_lvwParticipants.Selection[i]);
            }
        }

        /// <summary>
        /// Persists the UI changes
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // DialogResult is set before saving. If SaveChanges throws, the finally block restores
            // the cursor, the exception propagates and Close is not reached.
            DialogResult = System.Windows.Forms.DialogResult.OK;

            try
            {
                // The wait cursor is shown during the save, and the finally block restores the
                // default cursor even on failure.
                Cursor.Current = Cursors.WaitCursor;
                SaveChanges();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            Close();
        }

        /// <summary>
        /// Closes the form
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Sets Cancel explicitly before Close, so no save is performed and callers see Cancel.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Manages the state of the buttons
        /// </summary>
        private void m_lvwParticipants_SelectionChanged(object sender, System.EventArgs e)
        {
            UpdateButtonStates();
        }

        /// <summary>
        /// Changes the forms text depending on the language change event
        /// </summary>
        private void LanguageService_LanguageChanged(object sender, string language)
        {
            // The language change may be raised on another thread. BeginInvoke queues setText on
            // the UI thread without waiting for it.
            if (InvokeRequired)
            {
                BeginInvoke(new System.Action(setText));
                return;
            }
            setText();
        }

        /// <summary>
        /// Sets the text in the UI
        /// </summary>
        private void setText()
        {
            // The title is formatted with the configured entity name for projects, replacing the
            // designer's "{0}" placeholder text.
            this.Text = XLAN.LanguageService.GetString(StringTable.Get(3740), XConfig.EntityName.Project);
            lblAvailable.Text = XLAN.LanguageService.GetString(StringTable.Get(3804));
            lblDescription.Text = XLAN.LanguageService.GetString(StringTable.Get(3868));
            lblParticipants.Text = XLAN.LanguageService.GetString(StringTable.Get(3942));
            btnOk.Text = XLAN.LanguageService.GetString(StringTable.Get(3996));
            btnCancel.Text = XLAN.LanguageService.GetString(StringTable.Get(4032));
            btnRemove.Text = XLAN.LanguageService.GetString(StringTable.Get(4076));
            colName.Caption = XLAN.LanguageService.GetString(StringTable.Get(4120));
        }
        #endregion
    }
}
