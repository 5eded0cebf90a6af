namespace PELDEBEX.Utils.Common;

/// <summary>
/// Separators that join the parts of a text.
/// </summary>
public static class Lb
{
    public const string Colon = ": ";
    public const string Space = " ";
}
