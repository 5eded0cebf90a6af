using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Stubs.Server;
using Xunit;

namespace PELDEBEX.Client.Entity.Tests;

/// <summary>
/// Drives modal dialogs the way a user would: each queued answer is given, in order, to the next
/// dialog of its type that opens on this thread (from a timer running inside the dialog's own loop).
/// </summary>
public sealed class Ui : IDisposable
{
    /// <summary>
    /// A WinForms timer ticks on this thread's message loop, so it also fires inside a modal
    /// dialog's own loop.
    /// </summary>
    private readonly Timer m_timer = new Timer { Interval = 50 };
    private readonly Queue<(Type FormType, Func<Form, bool> Ready, Action<Form> Answer)> m_answers = new Queue<(Type, Func<Form, bool>, Action<Form>)>();
    private bool m_pending;
    private Exception m_error;

    public Ui()
    {
        m_timer.Tick += OnTick;
        m_timer.Start();
    }

    /// <summary>The texts of the dialogs answered so far.</summary>
    public List<string> Seen { get; } = new List<string>();

    /// <summary>Connects the server stand-in, loaded from its seed file, logs in as its first user and registers the business panel module.</summary>
    public static ServerStub Login()
    {
        ServerStub server = ServerStub.FromSeedFile();
        ServerProvider.Connect(server);
        Global.Global.LoginUserId = server.Data.Users[0].Id;
        Global.Global.LoginContactId = server.Data.Users[0].ContactId;
        Framework.Main.BusinessPanel.BusinessPanelModule.Register();
        return server;
    }

    /// <summary>Answers the next dialog of type T, once <paramref name="ready"/>, by calling <paramref name="answer"/> on it.</summary>
    public Ui Then<T>(Action<T> answer, Func<T, bool> ready = null) where T : Form
    {
        m_answers.Enqueue((typeof(T), form => ready == null || ready((T)form), form => answer((T)form)));
        return this;
    }

    /// <summary>Answers the next message box with the button of the result.</summary>
    public Ui Answer(DialogResult result) => Then<Library.FormLibrary.FrmMessageBox>(form => Click(form, "btn" + result));

    /// <summary>Shows the form without a modal loop of its own and pumps messages until it closes (30 s at most).</summary>
    public static void Run(Form form)
    {
        form.Show();
        for (DateTime deadline = DateTime.Now.AddSeconds(30); form.Visible && DateTime.Now < deadline; System.Threading.Thread.Sleep(10)) Application.DoEvents();
        Assert.False(form.Visible, "The form did not close.");
    }

    public static void Click(Control parent, string name) => ((Button)parent.Controls.Find(name, true).Single()).PerformClick();

    private void OnTick(object sender, EventArgs e)
    {
        // m_pending stops a second tick from answering the same still-visible form before the
        // posted answer has run.
        if (m_answers.Count == 0 || m_pending) return;
        // Forms opened with Show are not modal, so a form of the expected type counts too.
        Form form = Application.OpenForms.Cast<Form>().LastOrDefault(m => m.Visible && (m.Modal || m_answers.Peek().FormType.IsInstanceOfType(m)));
        // Answers stay in order: if the top form is of another type or not ready yet, wait for a
        // later tick.
        if (form == null || !m_answers.Peek().FormType.IsInstanceOfType(form) || !m_answers.Peek().Ready(form)) return;
        m_pending = true;
        Seen.Add(string.Join(" | ", form.Controls.OfType<Label>().Select(m => m.Text).Prepend(form.Text)));
        Action<Form> answer = m_answers.Dequeue().Answer;
        // Posted rather than run here, so the answer runs outside the timer callback, in the
        // dialog's own loop.
        form.BeginInvoke(new Action(() =>
        {
            m_pending = false;
            try
            {
                answer(form);
            }
            catch (Exception ex)
            {
                // Only the first failure is kept; it is rethrown by Dispose on the test's own
                // stack.
                m_error ??= ex;
            }
        }));
    }

    public void Dispose()
    {
        m_timer.Dispose();
        // Also fails if any queued answer was never used, meaning an expected dialog never opened.
        if (m_error != null) throw new InvalidOperationException("A dialog answer failed.", m_error);
        Assert.Empty(m_answers);
    }
}
