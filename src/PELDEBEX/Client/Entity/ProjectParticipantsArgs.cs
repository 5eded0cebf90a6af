/*
 * Carries a project, the entities to add to it as participants, and a SendEmailNotification flag.
 * The constructor fills all three, and the properties just read and write their backing fields.
 */
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity;

public class ProjectParticipantsArgs
{
    private IEntityItem[] mEntitiesToAdd;

    private ProjectItem mProjectEntity;

    public bool SendEmailNotification;

    public IEntityItem[] EntitiesToAdd
    {
        get => mEntitiesToAdd;
        set => mEntitiesToAdd = value;
    }

    public ProjectItem Project
    {
        get => mProjectEntity;
        set => mProjectEntity = value;
    }

    public ProjectParticipantsArgs(ProjectItem projectItem, IEntityItem[] items, bool sendEmailNotification)
    {
        Project = projectItem;
        EntitiesToAdd = items;
        SendEmailNotification = sendEmailNotification;
    }
}
