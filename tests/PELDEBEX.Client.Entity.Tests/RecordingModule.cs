using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Sys;

namespace PELDEBEX.Client.Entity.Tests;

/// <summary>Stands for the modules under the keys and records the actions sent to them.</summary>
public sealed class RecordingModule : IModule, IDisposable
{
    private readonly string[] m_keys;
    private readonly List<EventArgs> m_received = new List<EventArgs>();

    public RecordingModule(params string[] keys)
    {
        m_keys = keys;
        // Each key stays registered to this instance until Dispose, so tests must dispose it.
        foreach (string key in keys) ModuleInfoCollection.InstanceOf().Register(key, this);
    }

    public void ShowUI(bool activate, Control parent, bool fill = true)
    {
    }

    public void AddSupportedEvent(string eventKey, EventModuleHandler handler, bool raiseNow = false)
    {
    }

    /// <summary>How many of the next actions fail, as a module whose server call throws.</summary>
    public int Failures { get; set; }

    public object PerformAction(string actionKey, object sender, EventArgs e)
    {
        lock (m_received) m_received.Add(e);
        // Post-decrement: with Failures = 2 the next two calls throw and later ones return
        // normally; the args are recorded even when the call throws.
        if (Failures-- > 0) throw new InvalidOperationException("The module failed.");
        return null;
    }

    /// <summary>The first action args of the type received within a few seconds (the queue works on a timer).</summary>
    public T Wait<T>(int milliseconds = 5000) where T : EventArgs
    {
        // Polls every 50 ms and returns null once the time is up without a match.
        for (int waited = 0; ; waited += 50, Thread.Sleep(50))
            lock (m_received)
                if (m_received.OfType<T>().FirstOrDefault() is T args || waited >= milliseconds) return m_received.OfType<T>().FirstOrDefault();
    }

    public void Dispose()
    {
        foreach (string key in m_keys) ModuleInfoCollection.InstanceOf().Unregister(key);
    }
}
