/*
 * Shows a dialog where the user picks companies or contacts from an embedded business-relations
 * module and stages them as participants of a project. The embedded module is created in
 * initControls and reports its selection through a SelectedEntitiesChanged event. That selection
 * is cached in m_selectedEntities and decides whether Add is enabled. Staged participants exist
 * only as tagged nodes in the right-hand tree list until OK writes them all as entity links of the
 * sender. Add skips entities already staged or already stored for the project, and Remove drops
 * the selected nodes. The form follows runtime language changes through LanguageService and
 * unsubscribes from it when disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Framework.Interface;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Data;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Access.Cache;
using Shared = PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.Enums;

using log4net;

using PELDEBEX.Utils.Common;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.Config;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.Client.Framework.Sys;
using Global = PELDEBEX.Client.Global.Global;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace PELDEBEX.Client.Entity
{
	/// <summary>
	/// Form for managing show and edit Project Participant
	/// </summary>
	public sealed class FrmAddProjectParticipant : DevExpress.XtraEditors.XtraForm
	{
		private static readonly ILog m_logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		System.Windows.Forms.Label m_lblInfo2;
		System.Windows.Forms.Panel m_pnlBusinessPanel;
		DevExpress.XtraEditors.SimpleButton m_cmdRemove;
		DevExpress.XtraEditors.SimpleButton m_cmdAdd;
		DevExpress.XtraEditors.SimpleButton m_cmdOK;
		DevExpress.XtraEditors.SimpleButton m_cmdCancel;
		System.Windows.Forms.GroupBox m_grpLineBottom;
		System.Windows.Forms.Label m_lblInfo1;
		System.Windows.Forms.Label m_lblInfo3;
		DevExpress.XtraTreeList.TreeList m_lvwParticipants;
		DevExpress.XtraTreeList.Columns.TreeListColumn m_colAddress;

		// ModuleInfo interface
		private IModule m_modBusinessPanel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Supplies the project id used to look up existing participants when checking for
		/// duplicates.
		/// </summary>
		private ProjectItem m_projectItem = null;
		/// <summary>
		/// Receives the staged participants as entity links when OK is clicked.
		/// </summary>
		private ISinglePanel m_sender = null;
		/// <summary>
		/// Latest selection reported by the embedded module; it stays null until the first
		/// SelectedEntitiesChanged event arrives.
		/// </summary>
		private IEntityItem[] m_selectedEntities = null;

		/// <summary>
		/// Used to marshal changeUILanguage onto the form's thread when the language event arrives
		/// from another thread.
		/// </summary>
		private delegate void changeUILanguageDlg();

		/// <summary>
		/// Constructor of the form
		/// </summary>
		/// <param name="projectItem">Submitted project</param>
		/// <param name="sender">Object which sends this request</param>
		public FrmAddProjectParticipant(ProjectItem projectItem, ISinglePanel sender)
		{
			//
			// Required for Windows Form Designer support
			//
			m_projectItem = projectItem;
			m_sender = sender;
			// The order matters: initControls uses the designer controls, and initEvents
			// subscribes to the module that initControls creates.
			InitializeComponent();
			initControls();
			initEvents();
		}

		/// <summary>
		/// Initialize the controls
		/// </summary>
		private void initControls()
		{
			this.SuspendLayout();
			m_lvwParticipants.SelectImageList = ControlIconList.ImageList;
			// Looks up the business panel module by key in the shared registry and creates it; one
			// load option depends on whether the CustomizeFunction client feature is enabled.
			m_modBusinessPanel = ModuleInfoCollection.InstanceOf()["Main.BusinessPanel.Modules.ctrlBusinessPanel"].CreateModule(
							new LoadOptionsArgs(true, true, true, Global.Global.IsEnabled(ClientFeatureType.CustomizeFunction), false), false);

			// Hosts the module's UI inside the left-hand panel.
			m_modBusinessPanel.ShowUI(false, m_pnlBusinessPanel);

			// Both arrow buttons start disabled until a selection exists.
			m_cmdAdd.Enabled = false;
			m_cmdRemove.Enabled = false;

			// A Cancel result by default means closing through the title bar reports Cancel; only
			// the OK handler changes it.
			this.DialogResult = DialogResult.Cancel;
			// Replaces the designer's English texts with localized ones when the language service
			// is enabled.
			changeUILanguage();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Initialize the events for the controls
		/// </summary>
		private void initEvents()
		{
			m_cmdAdd.Click += new EventHandler(m_cmdAdd_Click);
			m_cmdRemove.Click += new EventHandler(m_cmdRemove_Click);
			m_cmdOK.Click += new EventHandler(m_cmdOK_Click);
			m_cmdCancel.Click += new EventHandler(m_cmdCancel_Click);
			m_lvwParticipants.SelectionChanged += new EventHandler(m_lvwParticipants_SelectionChanged);

			// Subscribes by event key, so the handler can be called for any source raising that
			// key; the handler filters by sender.
			m_modBusinessPanel.AddSupportedEvent("Main.BusinessPanel.EventKeys.SelectedEntitiesChanged", new EventModuleHandler(onSelectedEntitiesChanged));
			LanguageService.OnLanguageChanged += new LanguageChangedDlg(LanguageService_OnLanguageChanged);
		}

		/// <summary>
		/// Event handler for SelectedEntitiesChanged
		/// </summary>
		/// <param name="key">Key for the event source</param>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		/// <returns>Event handling result</returns>
		private EventArgs onSelectedEntitiesChanged(string key, object sender, EventArgs e)
		{
			// Ignores the event unless it comes from the module created by this form.
			if (sender != m_modBusinessPanel)
			{
				return null;
			}

			// Assumes the event carries MultiEntityArgs; any other argument type would throw here.
			MultiEntityArgs args = (MultiEntityArgs)e;
			m_selectedEntities = args.Entities;
			setButtons();

			return null;
		}

		/// <summary>
		/// Set enable of the buttons
		/// </summary>
		private void setButtons()
		{
			// Add is enabled only by the type of the first selected entity. For example, a
			// selection of [Contact, Project] enables Add, and adding then also tries the Project
			// item.
			if (m_selectedEntities.Length == 0)
			{
				m_cmdAdd.Enabled = false;
			}
			else
			{
				EntityType type = m_selectedEntities[0].EntityType;
				
				if (type == EntityType.Company
						|| type == EntityType.Contact)
				{
					m_cmdAdd.Enabled = true;
				}
				else
				{
					m_cmdAdd.Enabled = false;
				}
			}

			// Remove is enabled as soon as at least one staged node is selected.
			if (m_lvwParticipants.Selection.Count == 0)
			{
				m_cmdRemove.Enabled = false;
			}
			else
			{
				m_cmdRemove.Enabled = true;
			}
		}

		/// <summary>
		/// Add project participants to participants panel
		/// </summary>
		private void AddProjectParticipants(IEntityItem[] entities)
		{
			foreach(IEntityItem item in entities)
			{
				// A duplicate shows one warning per entity and is skipped, while the rest of the
				// batch is still added.
				if (ifParticipantExist(item))
				{
					PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString("Message.Project.14"), new Object[] {item.Name}), 
											 LanguageService.GetString("Message.Project.15"), 
											 MessageBoxButtons.OK,
											 MessageBoxIcon.Exclamation);
				}
				else
				{
					// Adds a root-level node whose single cell shows the name. The Tag holds the
					// item's Clone() result, and saveParticipants later reads it back.
					TreeListNode node = m_lvwParticipants.AppendNode(new object[] {item.Name}, (TreeListNode)null);
					node.Tag = item.Clone();
					// Entity types other than Contact and Company get no icon assigned.
					if (item.EntityType == EntityType.Contact)
					{
						node.ImageIndex = ControlIconList.Contact;
						node.SelectImageIndex = ControlIconList.Contact;
					}
					else if (item.EntityType == EntityType.Company)
					{
						node.ImageIndex = ControlIconList.Company;
						node.SelectImageIndex = ControlIconList.Company;
					}
				}
			}
		}

		/// <summary>
		/// Judge if the entity is exist in the participants panel
		/// </summary>
		/// <param name="entity">The entity, which will be add to project participants panel</param>
		/// <returns>If the entity is already a participant return true; otherwise return false;</returns>
		private bool ifParticipantExist(IEntityItem entity)
		{
			//judge if the entity has been exist in the panel
			foreach(TreeListNode node in m_lvwParticipants.Nodes)
			{
				// Checks the staged nodes first, comparing by Entity.Equals, so an entity already
				// staged never triggers the lookup of stored participants.
				IEntityItem tag = (IEntityItem)node.Tag;
				if (entity.Entity.Equals(tag.Entity))
				{
					return true;
				}
			}

			//judge if the entity has been exist in the project participants
			IEntityItem[] participants = Shared.ProjectDB.FindProjectParticipants(m_projectItem.Id, entity.EntityType);
			foreach(IEntityItem tempParticipant in participants)
			{
				if (entity.Entity.Equals(tempParticipant.Entity))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Save the participants as entity links of the sender
		/// </summary>
		private void saveParticipants()
		{
			List<IEntityItem> rels = new List<IEntityItem>();
			foreach(TreeListNode node in m_lvwParticipants.Nodes)
			{
				rels.Add((IEntityItem)node.Tag);
			}
			// Every staged node becomes a link of the sender, and the call is made even when the
			// list is empty.
			EntityRelation.InsertEntityLinks(m_sender, rels.ToArray(), null);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Removing a new delegate instance works because delegate equality compares target
				// and method. Without this, the static event would keep calling into the disposed
				// form.
				LanguageService.OnLanguageChanged -= new LanguageChangedDlg(LanguageService_OnLanguageChanged);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAddProjectParticipant));
			this.m_lblInfo2 = new System.Windows.Forms.Label();
			this.m_pnlBusinessPanel = new System.Windows.Forms.Panel();
			this.m_cmdRemove = new DevExpress.XtraEditors.SimpleButton();
			this.m_cmdAdd = new DevExpress.XtraEditors.SimpleButton();
			this.m_cmdOK = new DevExpress.XtraEditors.SimpleButton();
			this.m_cmdCancel = new DevExpress.XtraEditors.SimpleButton();
			this.m_grpLineBottom = new System.Windows.Forms.GroupBox();
			this.m_lblInfo1 = new System.Windows.Forms.Label();
			this.m_lblInfo3 = new System.Windows.Forms.Label();
			this.m_lvwParticipants = new DevExpress.XtraTreeList.TreeList();
			this.m_colAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			((System.ComponentModel.ISupportInitialize)(this.m_lvwParticipants)).BeginInit();
			this.SuspendLayout();
			// 
			// m_lblInfo2
			// 
			this.m_lblInfo2.Location = new System.Drawing.Point(16, 16);
			this.m_lblInfo2.Name = "m_lblInfo2";
			this.m_lblInfo2.Size = new System.Drawing.Size(592, 16);
			this.m_lblInfo2.TabIndex = 1;
			this.m_lblInfo2.Text = "Select a participant from the Business Relations panel and click ->> to add to th" +
				"e participants panel";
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
			// m_cmdRemove
			// 
			this.m_cmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_cmdRemove.Location = new System.Drawing.Point(400, 224);
			this.m_cmdRemove.Name = "m_cmdRemove";
			this.m_cmdRemove.Size = new System.Drawing.Size(40, 24);
			this.m_cmdRemove.TabIndex = 7;
			this.m_cmdRemove.Text = "<<-";
			// 
			// m_cmdAdd
			// 
			this.m_cmdAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_cmdAdd.Location = new System.Drawing.Point(400, 192);
			this.m_cmdAdd.Name = "m_cmdAdd";
			this.m_cmdAdd.Size = new System.Drawing.Size(40, 24);
			this.m_cmdAdd.TabIndex = 6;
			this.m_cmdAdd.Text = "->>";
			// 
			// m_cmdOK
			// 
			this.m_cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_cmdOK.Location = new System.Drawing.Point(260, 438);
			this.m_cmdOK.Name = "m_cmdOK";
			this.m_cmdOK.Size = new System.Drawing.Size(84, 28);
			this.m_cmdOK.TabIndex = 12;
			this.m_cmdOK.Text = "&OK";
			// 
			// m_cmdCancel
			// 
			this.m_cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cmdCancel.Location = new System.Drawing.Point(352, 438);
			this.m_cmdCancel.Name = "m_cmdCancel";
			this.m_cmdCancel.Size = new System.Drawing.Size(84, 28);
			this.m_cmdCancel.TabIndex = 13;
			this.m_cmdCancel.Text = "&Cancel";
			// 
			// m_grpLineBottom
			// 
			this.m_grpLineBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_grpLineBottom.Location = new System.Drawing.Point(0, 422);
			this.m_grpLineBottom.Name = "m_grpLineBottom";
			this.m_grpLineBottom.Size = new System.Drawing.Size(694, 3);
			this.m_grpLineBottom.TabIndex = 11;
			this.m_grpLineBottom.TabStop = false;
			// 
			// m_lblInfo1
			// 
			this.m_lblInfo1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblInfo1.AutoSize = true;
			this.m_lblInfo1.Location = new System.Drawing.Point(16, 48);
			this.m_lblInfo1.Name = "m_lblInfo1";
			this.m_lblInfo1.Size = new System.Drawing.Size(99, 13);
			this.m_lblInfo1.TabIndex = 14;
			this.m_lblInfo1.Text = "Business Relations:";
			// 
			// m_lblInfo3
			// 
			this.m_lblInfo3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblInfo3.AutoSize = true;
			this.m_lblInfo3.Location = new System.Drawing.Point(451, 48);
			this.m_lblInfo3.Name = "m_lblInfo3";
			this.m_lblInfo3.Size = new System.Drawing.Size(67, 13);
			this.m_lblInfo3.TabIndex = 15;
			this.m_lblInfo3.Text = "Participants:";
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
            this.m_colAddress});
			this.m_lvwParticipants.Location = new System.Drawing.Point(454, 64);
			this.m_lvwParticipants.Name = "m_lvwParticipants";
			this.m_lvwParticipants.OptionsBehavior.Editable = false;
			this.m_lvwParticipants.OptionsBehavior.MoveOnEdit = false;
			this.m_lvwParticipants.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.m_lvwParticipants.OptionsSelection.MultiSelect = true;
			this.m_lvwParticipants.OptionsView.ShowButtons = false;
			this.m_lvwParticipants.OptionsView.ShowHorzLines = false;
			this.m_lvwParticipants.OptionsView.ShowIndicator = false;
			this.m_lvwParticipants.OptionsView.ShowRoot = false;
			this.m_lvwParticipants.OptionsView.ShowVertLines = false;
			this.m_lvwParticipants.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
			this.m_lvwParticipants.Size = new System.Drawing.Size(224, 312);
			this.m_lvwParticipants.TabIndex = 40;
			// 
			// m_colAddress
			// 
			this.m_colAddress.Caption = "Name";
			this.m_colAddress.FieldName = "name";
			this.m_colAddress.MinWidth = 27;
			this.m_colAddress.Name = "m_colAddress";
			this.m_colAddress.OptionsColumn.AllowEdit = false;
			this.m_colAddress.OptionsColumn.AllowMove = false;
			this.m_colAddress.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.m_colAddress.OptionsColumn.ReadOnly = true;
			this.m_colAddress.OptionsColumn.ShowInCustomizationForm = false;
			this.m_colAddress.Visible = true;
			this.m_colAddress.VisibleIndex = 0;
			this.m_colAddress.Width = 155;
			// 
			// FrmAddProjectParticipant
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(692, 474);
			this.Controls.Add(this.m_lvwParticipants);
			this.Controls.Add(this.m_pnlBusinessPanel);
			this.Controls.Add(this.m_lblInfo3);
			this.Controls.Add(this.m_lblInfo1);
			this.Controls.Add(this.m_cmdOK);
			this.Controls.Add(this.m_cmdCancel);
			this.Controls.Add(this.m_grpLineBottom);
			this.Controls.Add(this.m_cmdRemove);
			this.Controls.Add(this.m_cmdAdd);
			this.Controls.Add(this.m_lblInfo2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(532, 408);
			this.Name = "FrmAddProjectParticipant";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Project Participant";
			((System.ComponentModel.ISupportInitialize)(this.m_lvwParticipants)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region UI event handler
		/// <summary>
		/// Add button click event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void m_cmdAdd_Click(object sender, EventArgs e)
		{
			AddProjectParticipants(m_selectedEntities);
			// Refreshes both buttons after adding; the selection in the business panel is
			// unchanged.
			setButtons();
		}

		/// <summary>
		/// Remove button click event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void m_cmdRemove_Click(object sender, EventArgs e)
		{
			// Iterates from the end so that removing a node does not shift the indices of
			// selection entries still to be visited.
			for(int i = m_lvwParticipants.Selection.Count - 1; i >= 0; i--)
                m_lvwParticipants.Nodes.Remove(m_lvwParticipants.Selection[i]);
		}

		/// <summary>
		/// OK button click event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void m_cmdOK_Click(object sender, EventArgs e)
		{
			// The result is set before saving. If saveParticipants throws, the cursor is still
			// restored, but Close is not reached.
			this.DialogResult = DialogResult.OK;
			
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				saveParticipants();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			this.Close();
		}

		/// <summary>
		/// Cancel button click event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void m_cmdCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Event handler for list view selection changed
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void m_lvwParticipants_SelectionChanged(object sender, EventArgs e)
		{
			setButtons();
		}

		/// <summary>
		/// Event: Triggered when language changed
		/// </summary>
		private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
		{
			// The language event may be raised on a worker thread. BeginInvoke posts the update to
			// the UI thread without waiting for it.
			if (this.InvokeRequired == true)
			{
				this.BeginInvoke(new changeUILanguageDlg(changeUILanguage));
			}
			else
			{
				changeUILanguage();
			}
		}

		/// <summary>
		/// Change UI language
		/// </summary>
		private void changeUILanguage()
		{
			// With the language service disabled, the designer's default English texts stay in
			// place.
			if (LanguageService.Enabled == false)
			{
				return;
			}
			//
			// Form controls
			//

			//label
			m_lblInfo2.Text = LanguageService.GetString("Form.Entity.ProjectAction.frmAddProjectParticipant.m_lblInfo2");

			//button
			m_cmdOK.Text = LanguageService.GetString("Common.Button.Ok");
			m_cmdCancel.Text = LanguageService.GetString("Common.Button.Cancel");

			//
			// For list view columns
			//
			m_lblInfo1.Text = LanguageService.GetString("Common.Label.BusinessRelations");
			m_lblInfo3.Text = LanguageService.GetString("Common.Label.Participants");
			this.Text = LanguageService.GetString("Form.Entity.ProjectAction.frmAddProjectParticipant.Title");
			// Despite its field name, this column shows the participant's name, so it gets the
			// Name caption.
			m_colAddress.Caption = LanguageService.GetString("Common.Entity.Name");
		}
		#endregion
	}
}
