namespace PELDEBEX.Client.Framework;

/// <summary>
/// A module of the client: it answers the actions sent to it on the action bus.
/// </summary>
public interface IModule
{
    object PerformAction(string actionKey, object sender, System.EventArgs e);
}
