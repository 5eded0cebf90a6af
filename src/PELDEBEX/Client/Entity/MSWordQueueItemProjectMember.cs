/*
 * Queue item that also carries a project. MSWordQueue files its document in that project's root
 * folder, selecting the project first, instead of using the entity.
 */
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity;

public class MSWordQueueItemProjectMember : MSWordQueueItem
{
    private ProjectItem mProject;

    public ProjectItem Project
    {
        get => mProject;
        set => mProject = value;
    }

    public MSWordQueueItemProjectMember(
    PELDEBEX.Client.Framework.Business.IEntityItem entityItem,
    ProjectItem projectItem,
    string filename)
    : base(entityItem, filename)
        => Project = projectItem;
}
