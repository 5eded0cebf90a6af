using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// Shown while data loads, with a Cancel button when the loading can be cancelled.
/// </summary>
public class FrmLoading : FrmProgress
{
    public FrmLoading(CancellationTokenSource cancellation, bool canCancel) : base(cancellation, canCancel)
    {
        Report(new AsyncRequestProgress(AsyncRequestStatus.Status, 0, 0, string.Empty));
        Controls.OfType<ProgressBar>().Single().Style = ProgressBarStyle.Marquee;
    }
}
