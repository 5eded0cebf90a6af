/*
 * Builds a message dialog in place of the system box. It sizes a word-wrapped label, optionally
 * adds a check box below it, then lays out one button per result of the chosen MessageBoxButtons
 * and fits the window around them. The static Show overloads create the form on the UI thread
 * through PELDEBEXMessageBox.OnUiThread and pass the check box state in and out through a ref
 * argument.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// The client's message box, with an optional check box ("for all", "don't show again").
/// </summary>
public class FrmMessageBox : Form
{
    private readonly CheckBox m_chkOption = new CheckBox { AutoSize = true, Visible = false };

    public FrmMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string checkText = null)
    {
        Text = caption;
        Name = nameof(FrmMessageBox);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        var label = new Label { Text = text, Location = new Point(16, 16) };
        // The label wraps at 420 pixels wide, and its height grows with each wrapped line.
        label.Size = TextRenderer.MeasureText(text, label.Font, new Size(420, 0), TextFormatFlags.WordBreak);
        Controls.Add(label);
        // Gives the top of the next row, which is at least 16 + 28 = 44 even for empty text. A
        // label 50 pixels high puts the next row at 78.
        int y = Math.Max(label.Height, 16) + 28;
        if (checkText != null)
        {
            m_chkOption.Text = checkText;
            m_chkOption.Visible = true;
            m_chkOption.Location = new Point(16, y);
            Controls.Add(m_chkOption);
            y += 28;
        }
        // Any other value, OK included, gets a single OK button.
        DialogResult[] results = buttons switch
        {
            MessageBoxButtons.OKCancel => new[] { DialogResult.OK, DialogResult.Cancel },
            MessageBoxButtons.YesNo => new[] { DialogResult.Yes, DialogResult.No },
            MessageBoxButtons.YesNoCancel => new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
            MessageBoxButtons.RetryCancel => new[] { DialogResult.Retry, DialogResult.Cancel },
            MessageBoxButtons.AbortRetryIgnore => new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore },
            _ => new[] { DialogResult.OK }
        };
        int x = 16;
        foreach (DialogResult result in results)
        {
            // Button text comes from "Common." plus the result, for example "Common.Retry", and
            // the button is named "btnRetry".
            var button = new Button { Name = "btn" + result, Text = LanguageService.GetString("Common." + result), DialogResult = result, Location = new Point(x, y) };
            Controls.Add(button);
            // After the loop, x is the right edge of the last button plus an 8-pixel gap, and the
            // form width uses it.
            x += button.Width + 8;
        }
        // The buttons were added last, so the first of them sits at Count minus results.Length.
        // Enter therefore maps to the leftmost button, for example Yes in YesNoCancel.
        AcceptButton = (IButtonControl)Controls[Controls.Count - results.Length];
        // Escape maps to the last Cancel, No or OK button: Cancel for YesNoCancel, No for YesNo,
        // OK for OK. AbortRetryIgnore has none of these, so CancelButton is null.
        CancelButton = (IButtonControl)Controls.OfType<Button>().LastOrDefault(m => m.DialogResult is DialogResult.Cancel or DialogResult.No or DialogResult.OK);
        // The width is the wider of the label and the button row plus a 16-pixel margin, never
        // under 280. The height leaves 40 pixels from the top of the button row.
        ClientSize = new Size(Math.Max(Math.Max(label.Width, x) + 16, 280), y + 40);
    }

    public bool OptionChecked
    {
        get => m_chkOption.Checked;
        set => m_chkOption.Checked = value;
    }

    /// <summary>Asks about one item while <paramref name="count"/> more wait; "for all" applies the answer to them.</summary>
    public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int count, ref bool forAll)
    {
        // The check box appears only when count is above zero, with count passed to
        // "Common.ForAll". With zero waiting, forAll comes back unchanged.
        string checkText = count > 0 ? LanguageService.GetString("Common.ForAll", count) : null;
        return Show(owner, text, caption, buttons, icon, checkText, ref forAll);
    }

    /// <summary>Shows the message with a "don't show again" check box.</summary>
    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string checkText, ref bool isChecked) =>
        Show(null, text, caption, buttons, icon, checkText, ref isChecked);

    private static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string checkText, ref bool isChecked)
    {
        // A lambda cannot capture a ref parameter, so the value is copied to a local, updated
        // inside the lambda and written back afterwards.
        bool option = isChecked;
        DialogResult result = PELDEBEXMessageBox.OnUiThread(owner, () =>
        {
            using var form = new FrmMessageBox(text, caption, buttons, icon, checkText) { OptionChecked = option };
            DialogResult answer = form.ShowDialog(owner);
            option = form.OptionChecked;
            return answer;
        });
        isChecked = option;
        return result;
    }
}
