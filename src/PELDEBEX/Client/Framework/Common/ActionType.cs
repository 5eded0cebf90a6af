namespace PELDEBEX.Client.Framework.Common;

/// <summary>
/// What to do next with a contact, as a calendar item asks for it.
/// </summary>
public enum ActionType
{
    None,
    Email,
    Appointment,
    Note,
    Opportunity,
    Task,
    Letter
}
