using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// Runs a long piece of work off the UI thread, showing its progress when asked.
/// </summary>
public abstract class AsyncWorker<TIn, TOut>
{
    protected readonly ILogger m_logger;
    private CancellationTokenSource m_cancellation = new CancellationTokenSource();
    private FrmProgress m_frmProgress;

    protected AsyncWorker()
    {
        m_logger = AppLogger.CreateLogger(GetType());
    }

    /// <summary>True once the user cancelled the work.</summary>
    protected bool IfCancel => m_cancellation.IsCancellationRequested;

    /// <summary>The work itself; runs on a worker thread.</summary>
    protected abstract TOut _Run(TIn param);

    /// <summary>Runs the work and waits for its result, off the UI thread behind a progress dialog when <paramref name="showProgress"/>.</summary>
    public TOut Run(TIn param, bool showProgress, bool canCancel, IWin32Window owner)
    {
        m_cancellation = new CancellationTokenSource();
        if (!showProgress) return _Run(param);
        Task<TOut> task = Task.Run(() => _Run(param));
        if (!(owner is Control control && control.InvokeRequired))
        {
            using (m_frmProgress = new FrmProgress(m_cancellation, canCancel))
            {
                m_frmProgress.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                task.ContinueWith(_ => m_frmProgress.BeginInvoke(new Action(m_frmProgress.Close)), TaskScheduler.Default);
                m_frmProgress.Shown += (sender, e) => { if (task.IsCompleted) m_frmProgress.Close(); };
                m_frmProgress.ShowDialog(owner);
            }
            m_frmProgress = null;
        }
        return task.GetAwaiter().GetResult();
    }

    /// <summary>Starts the work and returns at once.</summary>
    public Task<TOut> BeginRun(TIn param, bool showProgress, bool canCancel, IWin32Window owner)
    {
        m_cancellation = new CancellationTokenSource();
        return Task.Run(() => _Run(param));
    }

    /// <summary>Reports how far the work has come.</summary>
    protected void OnWorkerProgress(long done, long total, string text)
    {
        m_frmProgress?.Report(new AsyncRequestProgress(AsyncRequestStatus.Status, (int)done, (int)total, text));
    }
}
