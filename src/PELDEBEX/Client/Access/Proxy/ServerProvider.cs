namespace PELDEBEX.Client.Access.Proxy;

/// <summary>
/// Hands the client its connection to the PELDEBEX server.
/// </summary>
public static class ServerProvider
{
    public static IClientImpl Server { get; private set; }

    /// <summary>The provider as an object, for callers that reach the server through it.</summary>
    public static Connection Instance { get; } = new Connection();

    public static void Connect(IClientImpl server)
    {
        Server = server;
    }

    public sealed class Connection
    {
        public IClientImpl Server => ServerProvider.Server;
    }
}
