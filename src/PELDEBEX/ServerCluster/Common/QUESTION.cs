namespace PELDEBEX.ServerCluster.Common;

/// <summary>
/// Language keys of questions.
/// </summary>
public static class QUESTION
{
    public const string PROMPT_QUESTION = "Common.Question";
    public const string OBJECT_EXISTS_IN_DATABASE = "AddToProject.AddToExisting";
}
