/*
 * Lets the user pick one of several entity items to keep and merges the others into it.
 * LoadMergeList replaces the panel's contents with one generated row per item, and each row's
 * radio button carries its item in Tag. OnOkButtonClicked reads those Tags back, checks that
 * something is chosen and that every item being merged away may be merged, then hands the chosen
 * item and the rest to MergeWorker. Texts are set at construction and again on each
 * LanguageChanged event, moved to the UI thread when needed. Alt+F1 and Alt+F2 start a
 * MergeBatchWorker for the entity type stored by the last LoadMergeList call; until then that
 * field holds its default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using Microsoft.Extensions.Logging;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Entity
{
    public partial class FrmMerge : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// GetCurrentMethod here returns the static initializer, whose DeclaringType is FrmMerge,
        /// so the logger is categorised by this form.
        /// </summary>
        private static readonly ILogger _logger = PELDEBEX.Utils.Common.AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
        #region memeber variables

        /// <summary>
        /// Set on the first WM_PAINT so the OK button is focused only once, not on every repaint.
        /// </summary>
        private bool m_blnInit = false; // Indicate if the member variables are initialized
        /// <summary>
        /// Taken from the first item in LoadMergeList and passed to the batch merge worker by the
        /// Alt+F1/Alt+F2 shortcuts.
        /// </summary>
        private ServerCluster.Object.EntityType m_enmEntityType; // Entity type this form works on

        #endregion

        #region constructor

        /// <summary>
        /// Constructor 
        /// </summary>
        public FrmMerge()
        {
            // Required by the Windows Form Designer
            InitializeComponent();

            // Initialize form
            InitializeForm();

            // Register events
            AddHandlers();
        }

        #endregion

        #region form initialization

        /// <summary>
        /// Initialize this form
        /// </summary>
        private void InitializeForm()
        {
            // Preview all key eents
            KeyPreview = true;

            // Set all text of this form
            SetAllText();
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // LanguageService.LanguageChanged is static, so without this removal the event would
            // keep the form reachable after disposal and still call SetAllText on it.
            if (disposing)
            {
                Language.LanguageService.LanguageChanged -= OnLanguageChanged;
                // Rows built by LoadMergeList attach OnRadioButtonCheckedChanged; removing a
                // handler that was never attached, as on the designer radios, does nothing.
                foreach (Control control in m_pnlList.Controls)
                {
                    RadioButton radio = control as RadioButton;
                    if (radio != null)
                        radio.CheckedChanged -= OnRadioButtonCheckedChanged;
                }
                // components starts as null and the designer code never assigns it, hence the
                // null-conditional call.
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Add event registration
        /// </summary>
        private void AddHandlers()
        {
            // The language subscription made here is undone in Dispose.
            m_OKButton.Click += OnOkButtonClicked;
            m_cancelButton.Click += OnCancelButtonClicked;
            this.KeyDown += OnKeyDown;
            Language.LanguageService.LanguageChanged += OnLanguageChanged;
        }

        #endregion

        #region event response

        /// <summary>
        /// Do special layout. Should be executed when all info are loaded in the form
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first so the paint is finished before focus moves.
            base.WndProc(ref m);
            // WM_PAINT = 0x0000000F
            if (m.Msg == 0x0000000F)
            {
                // WM_PAINT arrives many times; the flag limits the focus call to the first paint,
                // when the form is already shown and its buttons can take focus.
                if (!m_blnInit)
                {
                    m_blnInit = true;
                    m_OKButton.Focus();
                }
            }
        }

        /// <summary>
        /// Write the info back to db
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOkButtonClicked(object sender, EventArgs e)
        {
            // The checked radio's item becomes the one to keep and every unchecked radio's item is
            // merged into it; radios sharing the panel are auto-exclusive, so at most one is
            // checked.
            IEntityItem target = null;
            IList<IEntityItem> items = new List<IEntityItem>();
            foreach (Control control in m_pnlList.Controls)
            {
                RadioButton radio = control as RadioButton;
                if (radio != null)
                {
                    if (radio.Checked)
                    {
                        // Tag holds the IEntityItem stored by AddRadioButton.
                        target = (IEntityItem)radio.Tag;
                    }
                    else
                    {
                        items.Add((IEntityItem)radio.Tag);
                    }
                }
            }

            // With no radio checked the form stays open after the message, so the user can pick
            // one.
            if (target == null)
            {
                PELDEBEXMessageBox
                    .Show(
                        this,
                        LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_NO_DOCUMENT_SELECTED),
                        LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_NO_DOCUMENT_SELECTED_CAPTION),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                return;
            }

            // Every item is checked before any merge runs, and the first failure returns with a
            // message, so nothing is merged. The kept item is not checked here.
            foreach (IEntityItem item in items)
            {
                if (item.IfSystem)
                {
                    PELDEBEXMessageBox
                        .Show(
                            this,
                            LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_SYSTEM_OBJECT),
                            LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_SYSTEM_OBJECT_UPPERCASE),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                    return;
                }

                // Each item merged away needs FullControl; one item without it blocks the whole
                // merge.
                if (!PermissionDB.IsAuthorized(item, AccessRight.FullControl))
                {
                    PELDEBEXMessageBox
                        .Show(
                            this,
                            LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_INSUFFICIENT_PERMISSION),
                            LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_INSUFFICIENT_PERMISSION_CAPTION),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                    return;
                }
            }

            // Save and close
            try
            {
                // Call mergeWorker
                if ((new MergeWorker())
                            .Run(new Tuple<IEntityItem, IList<IEntityItem>>(target, items), true, true, Global.Global.FrmMain))
                {
                    // The form closes only when Run returns true. A modal form ends ShowDialog by
                    // setting DialogResult; a modeless one must be closed explicitly.
                    if (Modal)
                        DialogResult = DialogResult.OK;
                    else
                        Close();
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and shown, and the form stays open, so the user can retry
                // or cancel.
                _logger.LogError(ex, "Failed to perform merge operation.");

                PELDEBEXMessageBox
                    .Show(
                        this,
                        LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_ERROR),
                        LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.ERROR_UPPERCASE),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Close the form 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            // Setting DialogResult ends ShowDialog for a modal form; a form shown modeless has to
            // call Close.
            if (Modal)
                DialogResult = DialogResult.Cancel;
            else
                Close();
        }

        /// <summary>
        /// Start internal merge dialog
        /// </summary>
        /// <param name="batchMerge">Batch document merge</param>
        private void StartInternalMergeDialog(bool batchMerge)
        {
            // The worker receives the stored entity type and the batch flag as a tuple. Only
            // exceptions thrown by this call are caught here.
            try
            {
                // Call mergeBatchWorker
                (new MergeBatchWorker()).BeginRun(new Tuple<ServerCluster.Object.EntityType, bool>(m_enmEntityType, batchMerge), false, false, null);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to start merge batch operation.");

                PELDEBEXMessageBox
                    .Show(
                        this,
                        LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_ERROR),
                        LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.ERROR_UPPERCASE),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
            }
        }

        #endregion

        #region Load data

        /// <summary>
        /// Load the data to the similar document list
        /// </summary>
        /// <param name="entityItems">Items</param>
        public void LoadMergeList(IList<IEntityItem> entityItems)
        {
            // The type comes from the first item only, so the list must be non-empty (an empty
            // list throws here) and all items are taken to share that type.
            m_enmEntityType = entityItems[0].EntityType;

            // Clear radio button list
            this.SuspendLayout();
            try
            {
                // The array snapshot matters because disposing a child control removes it from its
                // parent's Controls collection, which would change the collection mid-enumeration.
                // Handlers are detached first, and the designer's sample rows are removed too.
                foreach (Control control in m_pnlList.Controls.Cast<Control>().ToArray())
                {
                    RadioButton radio = control as RadioButton;
                    if (radio != null)
                        radio.CheckedChanged -= OnRadioButtonCheckedChanged;
                    control.Dispose();
                }
                // Leaves the panel empty before the new rows are added.
                m_pnlList.Controls.Clear();

                // The first row starts 18 pixels in, matching the designer's sample layout.
                int y = 18;
                int x = 18;

                foreach (IEntityItem item in entityItems)
                {
                    // Each call returns the y just below the row it built, so rows stack downward
                    // in list order.
                    y = AddRadioButton(y, x, item, m_pnlList);
                }
            }
            finally
            {
                // Layout resumes even if building a row throws, for example during the owner
                // lookup.
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Add the radio button to the list
        /// </summary>
        /// <param name="y"></param>
        /// <param name="x"></param>
        /// <param name="item"></param>
        /// <param name="panel"></param>
        private int AddRadioButton(int y, int x, IEntityItem item, Panel panel)
        {
            // itemSpacing separates rows, lineSpacing separates lines inside a row, and
            // radioSpacing separates the radio from the text column.
            int itemSpacing = 20;
            int lineSpacing = 5;
            int radioSpacing = 15;

            // Add radio button
            RadioButton radio = new RadioButton()
            {
                AutoSize = true,
                Location = new System.Drawing.Point(x, (y + 1)),
                Name = MultiLanguageConst.C_RADIOBUTTON_DOCUMENT_LIST_RADIOBUTTON,
                Size = new System.Drawing.Size(14, 13),
                UseVisualStyleBackColor = true,
            };
            // Attached per row and detached again in LoadMergeList and Dispose.
            radio.CheckedChanged += OnRadioButtonCheckedChanged;
            // The item travels on the radio itself, so OnOkButtonClicked needs no separate lookup
            // list.
            radio.Tag = item;
            radio.TabStop = true;
            panel.Controls.Add(radio);

            // If the radio is 14 pixels wide, the text column starts at 18 + 14 + 15 = 47.
            x += radio.Width + radioSpacing;

            // Add file name label
            DevExpress.XtraEditors.LabelControl labelName = new DevExpress.XtraEditors.LabelControl()
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None,
                Location = new System.Drawing.Point(x, y),
                Name = MultiLanguageConst.MERGE_LABEL_DOCUMENT_NAME,
                Size = new System.Drawing.Size(261, 13),
                Text = item.Name,
                ToolTip = item.Id.ToString()
            };
            // Bold, matching the designer's sample name labels.
            labelName.Appearance.Font = new System.Drawing.Font(MultiLanguageConst.C_TEXT_FONT_SEGOEUI, 8.25F,
                System.Drawing.FontStyle.Bold);
            panel.Controls.Add(labelName);

            // With AutoSizeMode None the label keeps its 13-pixel height, so y moves down 18.
            y += labelName.Height + lineSpacing;

            // The email line appears only when an address is present; otherwise the following
            // lines move up.
            if (!string.IsNullOrEmpty(item.EmailAddress))
            {
                // Add email label
                DevExpress.XtraEditors.LabelControl labelEmail = new DevExpress.XtraEditors.LabelControl()
                {
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                    AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None,
                    Location = new System.Drawing.Point((x + 1), y),
                    Name = MultiLanguageConst.MERGE_LABEL_DOCUMENT_EMAIL,
                    Size = new System.Drawing.Size(261, 13),
                    Text = item.EmailAddress,
                };
                panel.Controls.Add(labelEmail);

                y += labelEmail.Height + lineSpacing;
            }

            if (item.EntityType == ServerCluster.Object.EntityType.Contact)
            {
                // Add created time
                string text = (item as ContactItem)?.DateAdded.ToLocalTime().ToString(System.Globalization.CultureInfo.InvariantCulture);
                // When the item is not a ContactItem the null-conditional chain yields null, and
                // the label shows only the "Created: " prefix. Otherwise the local time is
                // formatted with the invariant culture, independent of the user's locale.
                DevExpress.XtraEditors.LabelControl labelCreateTime = new DevExpress.XtraEditors.LabelControl()
                {
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                    AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None,
                    Location = new System.Drawing.Point((x + 1), y),
                    Name = MultiLanguageConst.MERGE_LABEL_DOCUMENT_DATE_TIME,
                    Size = new System.Drawing.Size(261, 13),
                    Text = "Created: " + text,
                };
                panel.Controls.Add(labelCreateTime);

                y += labelCreateTime.Height + lineSpacing;
            }

            // Add owner
            DevExpress.XtraEditors.LabelControl labelOwner = new DevExpress.XtraEditors.LabelControl()
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None,
                Location = new System.Drawing.Point((x + 1), y),
                Name = MultiLanguageConst.MERGE_LABEL_DOCUMENT_AUTHOR,
                Size = new System.Drawing.Size(261, 13),
                Text = (item.OwnerId != System.Guid.Empty)
                    ? MultiLanguageConst.C_LABEL_AUTHOR_ + UserDB.UserFromUserId(item.OwnerId).Name
                    : MultiLanguageConst.C_LABEL_AUTHOR_P,
            };
            // An empty owner id selects the fallback text without a UserDB lookup; any other id is
            // resolved to the user's name.
            panel.Controls.Add(labelOwner);

            // Trace for a contact with an email: the name at y 18, the email at 36, the creation
            // time at 54 and the owner at 72, returning 72 + 13 + 20 = 105 as the next row's
            // start. The radio sits at y + 1 beside the name.
            y += labelOwner.Height + itemSpacing;
            return y;
        }

        /// <summary>
        /// Control radio button focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region keyevent

        /// <summary>
        /// Key down event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview, set in InitializeForm, lets the form see these keys while a child
            // control has focus. Alt+F1 starts the single merge and Alt+F2 the batch merge; the
            // two checks are independent.
            if (e.KeyCode == Keys.F1 && e.Alt)
            {
                // Start merge
                StartInternalMergeDialog(false);
            }

            if (e.KeyCode == Keys.F2 && e.Alt)
            {
                // Start batch merge
                StartInternalMergeDialog(true);
            }
        }

        #endregion

        #region language support

        /// <summary>
        /// Event to handle when the language changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="lng"></param>
        private void OnLanguageChanged(object sender, string lng)
        {
            // The event may be raised off the UI thread, so SetAllText is queued on the form's
            // thread without blocking the sender.
            if (InvokeRequired)
            {
                this.BeginInvoke(new Action(SetAllText));
                return;
            }

            SetAllText();
        }

        /// <summary>
        /// Set all text of this form using seleted language
        /// </summary>
        private void SetAllText()
        {
            // Only the caption, the description label and the two buttons are retranslated; the
            // title and the generated row labels keep their text.
            this.Text = LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_FORM_NAME);
            m_lbText.Text = LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.MERGE_LABEL_TEXT_CONTENT);
            m_OKButton.Text = LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.OK);
            m_cancelButton.Text = LanguageService.GetString(PELDEBEX.ServerCluster.Entity.MultiLanguageConst.Cancel);
        }

        #endregion
    }
}
