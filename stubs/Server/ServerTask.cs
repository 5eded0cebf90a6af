// Stand-in for the PELDEBEX server: a task of the task module; it is related to its entity by a Task -> entity `Related` relation.
using System;

namespace PELDEBEX.Stubs.Server;

public class ServerTask
{
    public Guid Id { get; set; }
    public string Subject { get; set; }
}
