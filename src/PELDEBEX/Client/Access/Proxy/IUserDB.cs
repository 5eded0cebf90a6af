/*
 * Reads a single user record from the server by the user's id.
 */
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Proxy;

public interface IUserDB
{
    User Read(Guid userId);
}
