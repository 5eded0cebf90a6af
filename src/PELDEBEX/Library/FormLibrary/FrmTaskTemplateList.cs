/*
 * Shows a modal dialog that reads every task template from the server when it is built and lists
 * them by name. The chosen entry is read back through SelectedTaskTemplateListListView. OK is
 * enabled only while an entry is selected, and double-clicking an entry goes through the OK
 * button.
 */
using System.Drawing;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Module;

namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// Asks which of the server's task templates to create the tasks of.
/// </summary>
public class FrmTaskTemplateList : Form
{
    /// <summary>
    /// DisplayMember shows Name while the items stay TaskTemplateListListView objects for the
    /// property to cast back.
    /// </summary>
    private readonly ListBox m_lstTemplates = new ListBox { Name = "m_lstTemplates", DisplayMember = nameof(TaskTemplateListListView.Name), Location = new Point(16, 40), Size = new Size(272, 120) };

    public FrmTaskTemplateList()
    {
        Name = nameof(FrmTaskTemplateList);
        Text = LanguageService.GetString("Form.TaskTemplateList.Text");
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        ClientSize = new Size(304, 210);
        Controls.Add(new Label { Text = LanguageService.GetString("Form.TaskTemplateList.Label"), AutoSize = true, Location = new Point(16, 16) });
        // The server call runs inside the constructor, so creating the form waits for it, and any
        // exception it throws leaves the constructor.
        foreach (TaskTemplateListListView template in ServerProvider.Server.TaskTemplateListBuildDB.ReadAll()) m_lstTemplates.Items.Add(template);
        var btnOK = new Button { Name = "btnOK", Text = LanguageService.GetString("Common.OK"), DialogResult = DialogResult.OK, Location = new Point(132, 170), Enabled = false };
        var btnCancel = new Button { Name = "btnCancel", Text = LanguageService.GetString("Common.Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(213, 170) };
        // Keeps OK tied to having a selection, since it starts disabled with nothing selected.
        m_lstTemplates.SelectedIndexChanged += (sender, e) => btnOK.Enabled = m_lstTemplates.SelectedItem != null;
        m_lstTemplates.DoubleClick += (sender, e) => btnOK.PerformClick();
        Controls.AddRange(new Control[] { m_lstTemplates, btnOK, btnCancel });
        AcceptButton = btnOK;
        CancelButton = btnCancel;
    }

    /// <summary>The chosen template; null for none.</summary>
    public TaskTemplateListListView SelectedTaskTemplateListListView => m_lstTemplates.SelectedItem as TaskTemplateListListView;
}
