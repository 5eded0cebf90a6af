namespace PELDEBEX.Library.ClientLibrary;

/// <summary>
/// A null or blank name gives the bare address. The address is never checked.
/// </summary>
public static class EmailAddress
{
    /// <summary>The address as mail programs write it: "Name &lt;address&gt;".</summary>
    public static string GetEmailAddress(string name, string address) => string.IsNullOrWhiteSpace(name) ? address : $"{name} <{address}>";
}
