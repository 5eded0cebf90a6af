/*
 * Shows a modal dialog for picking the Word template a letter is written from, and returns the
 * template's id. The caller sets Templates and HasTemplateLicense and then calls Init before
 * showing the form. Init filters and fills the list, preselects the default and shows the
 * no-licence note when the licence is missing. OK stays disabled until an entry is selected, and
 * double-clicking an entry goes through the OK button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// Asks which Word template a letter is written from; without the template licence only the default template is offered.
/// </summary>
public class FrmChooseTemplate : Form
{
    /// <summary>
    /// DisplayMember shows each template's Name while the items remain MSWordTemplate objects.
    /// </summary>
    private readonly ListBox m_lstTemplates = new ListBox { Name = "m_lstTemplates", DisplayMember = nameof(MSWordTemplate.Name), Location = new Point(16, 40), Size = new Size(272, 120) };
    private readonly Label m_lblNoLicense = new Label { Name = "m_lblNoLicense", AutoSize = false, Location = new Point(16, 166), Size = new Size(272, 32), Visible = false };
    /// <summary>
    /// Starts disabled, and the selection handler turns it on.
    /// </summary>
    private readonly Button m_btnOK = new Button { Name = "btnOK", DialogResult = DialogResult.OK, Location = new Point(132, 206), Enabled = false };

    public FrmChooseTemplate()
    {
        Name = nameof(FrmChooseTemplate);
        Text = LanguageService.GetString("Form.ChooseTemplate.Text");
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        ClientSize = new Size(304, 246);
        Controls.Add(new Label { Text = LanguageService.GetString("Form.ChooseTemplate.Label"), AutoSize = true, Location = new Point(16, 16) });
        m_lblNoLicense.Text = LanguageService.GetString("Form.ChooseTemplate.NoLicense");
        // Ties OK to having a selection, so OK cannot close the form with nothing chosen.
        m_lstTemplates.SelectedIndexChanged += (sender, e) => m_btnOK.Enabled = m_lstTemplates.SelectedItem != null;
        m_lstTemplates.DoubleClick += (sender, e) => m_btnOK.PerformClick();
        m_btnOK.Text = LanguageService.GetString("Common.OK");
        var btnCancel = new Button { Name = "btnCancel", Text = LanguageService.GetString("Common.Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(213, 206) };
        Controls.AddRange(new Control[] { m_lstTemplates, m_lblNoLicense, m_btnOK, btnCancel });
        AcceptButton = m_btnOK;
        CancelButton = btnCancel;
    }

    public IList<MSWordTemplate> Templates { get; set; } = new List<MSWordTemplate>();
    public bool HasTemplateLicense { get; set; }
    /// <summary>
    /// Returns Guid.Empty when nothing is selected, for example after Cancel when the list had no
    /// default template.
    /// </summary>
    public Guid SelectedTemplateId => (m_lstTemplates.SelectedItem as MSWordTemplate)?.Id ?? Guid.Empty;

    /// <summary>Lists the templates the licence allows, the default one selected.</summary>
    public void Init()
    {
        m_lstTemplates.Items.Clear();
        // Without the licence only templates marked IsDefault pass the filter. With the licence,
        // every template passes.
        foreach (MSWordTemplate template in Templates.Where(m => HasTemplateLicense || m.IsDefault)) m_lstTemplates.Items.Add(template);
        // FirstOrDefault yields null when no listed template is default, which leaves nothing
        // selected and OK disabled.
        m_lstTemplates.SelectedItem = m_lstTemplates.Items.Cast<MSWordTemplate>().FirstOrDefault(m => m.IsDefault);
        m_lblNoLicense.Visible = !HasTemplateLicense;
    }
}
