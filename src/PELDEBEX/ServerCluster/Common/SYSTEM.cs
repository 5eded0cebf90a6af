namespace PELDEBEX.ServerCluster.Common;

/// <summary>
/// Language keys of system texts.
/// </summary>
public static class SYSTEM
{
    public const string CREATE_NEW_PROJECT = "AddToProject.NewProject";
}
