using System;

namespace PELDEBEX.Utils.Common;

public static class StringUtils
{
    /// <summary>Whether the strings are equal, ignoring case the same way in every culture.</summary>
    public static bool EqualsInvariant(this string text, string other) => string.Equals(text, other, StringComparison.InvariantCultureIgnoreCase);
}
