/*
 * Whether a composed email is a plain new one or one sent to a project.
 */
namespace PELDEBEX.Client.Framework.Email.Editor.EventArgs;

public enum ComposeNewEmailType
{
    New,
    SendToProject
}
