using System.Windows.Forms;

namespace PELDEBEX.Client.Framework;

/// <summary>
/// A module of the client: it answers the actions sent to it on the action bus.
/// </summary>
public interface IModule
{
    object PerformAction(string actionKey, object sender, System.EventArgs e);

    /// <summary>Shows the module's user interface inside <paramref name="parent"/>, filling it when <paramref name="fill"/>; <paramref name="activate"/> gives it the focus.</summary>
    void ShowUI(bool activate, Control parent, bool fill = true);

    /// <summary>Calls the handler whenever the module raises the event; <paramref name="raiseNow"/> calls it at once with the current state too.</summary>
    void AddSupportedEvent(string eventKey, EventModuleHandler handler, bool raiseNow = false);
}
