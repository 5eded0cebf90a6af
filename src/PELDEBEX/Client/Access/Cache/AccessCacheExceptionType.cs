namespace PELDEBEX.Client.Access.Cache;

/// <summary>
/// The rules the server refuses a change by.
/// </summary>
public enum AccessCacheExceptionType
{
    /// <summary>A project keeps at least one participant.</summary>
    ProjectContainsOnlyOneProjectParticpantException,

    /// <summary>The project's manager stays its participant.</summary>
    AssignedProjectParticipantExistsException
}
