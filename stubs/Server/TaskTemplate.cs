// Stand-in for the PELDEBEX server: a task template as the server stores it, with the subjects of its tasks.
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Module;

namespace PELDEBEX.Stubs.Server;

public class TaskTemplate : TaskTemplateListListView
{
    public List<string> Tasks { get; set; } = new List<string>();
}
