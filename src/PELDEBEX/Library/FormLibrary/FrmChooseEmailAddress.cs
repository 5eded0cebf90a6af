/*
 * Shows a modal dialog that lists EmailAddress items in a checked list and returns the ones the
 * user checks. The caller assigns EmailAddresses before showing the dialog: the setter fills the
 * list and pre-checks entries, and after OK the getter reads the checked items back.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// Asks which of an item's email addresses a mail goes to.
/// </summary>
public class FrmChooseEmailAddress : Form
{
    /// <summary>
    /// With CheckOnClick, a single click toggles an entry's box instead of only selecting the row
    /// first.
    /// </summary>
    private readonly CheckedListBox m_lstAddresses = new CheckedListBox { Name = "m_lstAddresses", CheckOnClick = true, FormattingEnabled = true, Location = new Point(16, 40), Size = new Size(272, 120) };

    public FrmChooseEmailAddress()
    {
        Name = nameof(FrmChooseEmailAddress);
        Text = LanguageService.GetString("Form.ChooseEmailAddress.Text");
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        ClientSize = new Size(304, 210);
        Controls.Add(new Label { Text = LanguageService.GetString("Form.ChooseEmailAddress.Label"), AutoSize = true, Location = new Point(16, 16) });
        // Format changes only the shown text, and the items stay EmailAddress objects for the
        // getter to cast back. Email "a@b" with label "Work" shows "a@b (Work)", and with an empty
        // label it shows just "a@b".
        m_lstAddresses.Format += (sender, e) => e.Value = string.IsNullOrEmpty(((EmailAddress)e.ListItem).Label) ? ((EmailAddress)e.ListItem).Email : $"{((EmailAddress)e.ListItem).Email} ({((EmailAddress)e.ListItem).Label})";
        var btnOK = new Button { Name = "btnOK", Text = LanguageService.GetString("Common.OK"), DialogResult = DialogResult.OK, Location = new Point(132, 170) };
        var btnCancel = new Button { Name = "btnCancel", Text = LanguageService.GetString("Common.Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(213, 170) };
        Controls.AddRange(new Control[] { m_lstAddresses, btnOK, btnCancel });
        AcceptButton = btnOK;
        CancelButton = btnCancel;
    }

    /// <summary>The addresses to choose from, the default one checked; after OK, the checked ones.</summary>
    public IList<EmailAddress> EmailAddresses
    {
        // Builds a new list on each read, and it is empty when nothing is checked.
        get => m_lstAddresses.CheckedItems.Cast<EmailAddress>().ToList();
        set
        {
            m_lstAddresses.Items.Clear();
            // A lone address is checked even if it is not the default. With several addresses,
            // each one marked default is checked. Clearing first makes a second assignment replace
            // the list rather than append to it.
            foreach (EmailAddress address in value) m_lstAddresses.Items.Add(address, address.IsDefault || value.Count == 1);
        }
    }
}
