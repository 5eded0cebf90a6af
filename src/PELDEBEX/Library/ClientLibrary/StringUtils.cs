using System;

namespace PELDEBEX.Library.ClientLibrary;

public static class StringUtils
{
    /// <summary>Equal ignoring case, by the invariant culture.</summary>
    public static bool EqualsInvariant(string a, string b) => string.Equals(a, b, StringComparison.InvariantCultureIgnoreCase);
}
