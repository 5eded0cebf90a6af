using PELDEBEX.Client.Access.Proxy;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The client's access to projects and their participants, read through the server.
/// </summary>
public static class ProjectDB
{
}
