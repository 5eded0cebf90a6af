using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace PELDEBEX.Client.Entity.Tests;

/// <summary>
/// A test run on the one thread that creates every form, with the WinForms synchronization context, as the program runs
/// (mono posts that context to the thread that used it first; xunit would move the tests between threads).
/// </summary>
[XunitTestCaseDiscoverer("PELDEBEX.Client.Entity.Tests.UiFactDiscoverer", "PELDEBEX.Client.Entity.Tests")]
public sealed class UiFactAttribute : FactAttribute
{
}

public sealed class UiFactDiscoverer : FactDiscoverer
{
    public UiFactDiscoverer(IMessageSink diagnosticMessageSink) : base(diagnosticMessageSink)
    {
    }

    protected override IXunitTestCase CreateTestCase(ITestFrameworkDiscoveryOptions discoveryOptions, ITestMethod testMethod, IAttributeInfo factAttribute) =>
        new UiTestCase(DiagnosticMessageSink, discoveryOptions.MethodDisplayOrDefault(), discoveryOptions.MethodDisplayOptionsOrDefault(), testMethod);
}

public sealed class UiTestCase : XunitTestCase
{
    // Started by the first run, not at discovery (a thread holding X11 there kept the discovery domain from unloading).
    private static readonly Lazy<BlockingCollection<Action>> s_work = new Lazy<BlockingCollection<Action>>(StartUiThread);
    /// <summary>
    /// Set on the UI thread before it takes any work, so every run below sees it.
    /// </summary>
    private static SynchronizationContext s_context;

    [Obsolete("Called by the de-serializer", true)]
    public UiTestCase()
    {
    }

    public UiTestCase(IMessageSink diagnosticMessageSink, TestMethodDisplay display, TestMethodDisplayOptions options, ITestMethod testMethod)
        : base(diagnosticMessageSink, display, options, testMethod)
    {
    }

    /// <summary>Runs the test on the UI thread and pumps its messages until the run is over.</summary>
    public override Task<RunSummary> RunAsync(IMessageSink diagnosticMessageSink, IMessageBus messageBus, object[] constructorArguments, ExceptionAggregator aggregator, CancellationTokenSource cancellationTokenSource)
    {
        var started = new TaskCompletionSource<Task<RunSummary>>();
        s_work.Value.Add(() =>
        {
            // Async continuations of the test then post back to this same thread.
            SynchronizationContext.SetSynchronizationContext(s_context);
            // Runs synchronously up to its first await; the loop below pumps messages so posted
            // continuations can run.
            Task<RunSummary> run = base.RunAsync(diagnosticMessageSink, messageBus, constructorArguments, aggregator, cancellationTokenSource);
            while (!run.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            // Completes only after the run finishes, so the next queued test cannot start while
            // this one is pending.
            started.SetResult(run);
        });
        // Unwrap hands xunit the run's own summary or exception.
        return started.Task.Unwrap();
    }

    private static BlockingCollection<Action> StartUiThread()
    {
        var work = new BlockingCollection<Action>();
        var thread = new Thread(() =>
        {
            s_context = new WindowsFormsSynchronizationContext();
            // One thread takes the tests one at a time in the order they were queued.
            foreach (Action action in work.GetConsumingEnumerable()) action();
        }) { IsBackground = true };
        // WinForms requires a single-threaded apartment for its controls and dialogs.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        return work;
    }
}
