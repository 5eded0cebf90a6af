/*
 * Shows a fixed dialog that implements IProgress<AsyncRequestProgress>, where Report drives a
 * progress bar and a status line. The Cancel button, when shown, cancels the token source passed
 * to the constructor. Report may be called from any thread, and off the UI thread it re-posts
 * itself with BeginInvoke.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// Shows the progress of a long request, with a Cancel button when it can be cancelled.
/// </summary>
public class FrmProgress : Form, IProgress<AsyncRequestProgress>
{
    private readonly CancellationTokenSource m_cancellation;
    private readonly Label m_lblText = new Label { Dock = DockStyle.Top, Height = 36 };
    private readonly ProgressBar m_progressBar = new ProgressBar { Dock = DockStyle.Top };
    private readonly Button m_btnCancel = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(262, 78) };

    public FrmProgress(CancellationTokenSource cancellation, bool canCancel)
    {
        m_cancellation = cancellation;
        Text = LanguageService.ProductName;
        ClientSize = new Size(344, 110);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        ControlBox = false;
        ShowInTaskbar = false;
        m_btnCancel.Text = LanguageService.GetString("Common.Cancel");
        m_btnCancel.Visible = canCancel;
        // With a null token source the click does nothing.
        m_btnCancel.Click += (sender, e) => m_cancellation?.Cancel();
        // Docked controls are laid out from the last one added, so the label docks at the top and
        // the bar docks under it.
        Controls.AddRange(new Control[] { m_btnCancel, m_progressBar, m_lblText });
    }

    public void SetCaption(string caption) => Text = caption;

    public void SetDescription(string description) => m_lblText.Text = description;

    public void Report(AsyncRequestProgress value)
    {
        // Calls posted before the form closed can still arrive, and they are dropped here.
        if (IsDisposed) return;
        if (InvokeRequired)
        {
            // BeginInvoke does not wait, so the reporting thread goes on while the UI updates.
            BeginInvoke(new Action(() => Report(value)));
            return;
        }
        // A Maximum of at least 1 makes a total of 0 valid, and Value is clamped into the range.
        // For example, Done 7 of Total 5 shows a full bar, and Done -2 shows an empty one.
        m_progressBar.Maximum = Math.Max(value.Total, 1);
        m_progressBar.Value = Math.Min(Math.Max(value.Done, 0), m_progressBar.Maximum);
        m_lblText.Text = value.Text;
    }
}
