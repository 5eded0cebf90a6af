using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Config;

/// <summary>
/// The names the user gives the project's fields.
/// </summary>
public class ProjectFieldsConfig
{
    private static readonly ProjectFieldsConfig m_instance = new ProjectFieldsConfig();

    public static ProjectFieldsConfig InstanceOf() => m_instance;

    public string CompleteField => LanguageService.GetString("ProjectField.Complete");
}
