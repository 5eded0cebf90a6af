using System;
using System.Windows.Forms;

namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// Shows the client's message boxes, on the UI thread whatever thread asks.
/// </summary>
public static class PELDEBEXMessageBox
{
    public static DialogResult Show(string text) => Show(null, text, Client.Language.LanguageService.ProductName);

    public static DialogResult Show(string text, string caption) => Show(null, text, caption);

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => Show(null, text, caption, buttons);

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => Show(null, text, caption, buttons, icon);

    public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None) =>
        OnUiThread(owner, () =>
        {
            using var form = new FrmMessageBox(text, caption, buttons, icon);
            return form.ShowDialog(owner);
        });

    /// <summary>Runs the dialog on the thread of the owner (or of the first open form) when another thread asks.</summary>
    internal static DialogResult OnUiThread(IWin32Window owner, Func<DialogResult> show)
    {
        Control ui = owner as Control ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
        if (ui != null && ui.IsHandleCreated && ui.InvokeRequired) return (DialogResult)ui.Invoke(show);
        return show();
    }
}
