namespace PELDEBEX.Client.Access.Proxy;

/// <summary>
/// Hands the client its connection to the PELDEBEX server.
/// </summary>
public static class ServerProvider
{
    public static IClientImpl Server { get; private set; }

    public static void Connect(IClientImpl server)
    {
        Server = server;
    }
}
