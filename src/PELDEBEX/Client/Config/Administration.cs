using PELDEBEX.Client.Access.Proxy;

namespace PELDEBEX.Client.Config;

/// <summary>
/// The settings the administrator makes for every user, read through the server.
/// </summary>
public static class Administration
{
    public static AdministrationSettings<Linking> LinkingSettings => new AdministrationSettings<Linking>(ServerProvider.Server.AdministrationDB.LoadSettings());
}
