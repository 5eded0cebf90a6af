/*
 * Shows a modal dialog that offers the relation types given to the constructor in a drop-down list
 * and exposes the chosen one as RelationType. The first type starts selected. Each value is shown
 * through a language key built from its enum name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// Asks which of several relation types a link takes.
/// </summary>
public class FrmChooseRelationType : Form
{
    /// <summary>
    /// DropDownList stops free typing, so the selection is always one of the types passed in.
    /// </summary>
    private readonly ComboBox m_cboRelationType = new ComboBox { Name = "m_cboRelationType", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Location = new Point(16, 40), Width = 272 };

    public FrmChooseRelationType(IList<EntityRelationType> relations)
    {
        Name = nameof(FrmChooseRelationType);
        Text = LanguageService.GetString("Form.ChooseRelationType.Text");
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        ClientSize = new Size(304, 120);
        Controls.Add(new Label { Text = LanguageService.GetString("Form.ChooseRelationType.Label"), AutoSize = true, Location = new Point(16, 16) });
        // For example, Sibling is shown as the text looked up for "EntityRelationType.Sibling".
        m_cboRelationType.Format += (sender, e) => e.Value = LanguageService.GetString("EntityRelationType." + e.ListItem);
        foreach (EntityRelationType relation in relations) m_cboRelationType.Items.Add(relation);
        // The list needs at least one type, because setting index 0 on an empty combo box throws
        // ArgumentOutOfRangeException.
        m_cboRelationType.SelectedIndex = 0;
        Controls.Add(m_cboRelationType);
        var btnOK = new Button { Name = "btnOK", Text = LanguageService.GetString("Common.OK"), DialogResult = DialogResult.OK, Location = new Point(132, 80) };
        var btnCancel = new Button { Name = "btnCancel", Text = LanguageService.GetString("Common.Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(213, 80) };
        Controls.AddRange(new Control[] { btnOK, btnCancel });
        AcceptButton = btnOK;
        CancelButton = btnCancel;
    }

    /// <summary>
    /// Unboxes the selected enum value. The constructor selects index 0, so an item is selected
    /// from the start.
    /// </summary>
    public EntityRelationType RelationType => (EntityRelationType)m_cboRelationType.SelectedItem;
}
