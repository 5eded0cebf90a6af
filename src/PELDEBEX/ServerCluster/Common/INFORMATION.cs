namespace PELDEBEX.ServerCluster.Common;

/// <summary>
/// Language keys of information messages.
/// </summary>
public static class INFORMATION
{
    public const string PROMPT_INFORMATION = "Common.Information";
    public const string EMPTY_ENTITY_NAME = "AddToProject.EnterName";
    public const string PART_SELECT_OBJECT = "AddToProject.Select";
}
