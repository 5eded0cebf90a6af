/*
 * Turns a custom field's stored value into the text a user reads, choosing the format by the
 * field's type.
 */
using System;
using System.Globalization;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Organization;

namespace PELDEBEX.ServerCluster.Extension;

/// <summary>
/// Dates and check boxes are parsed with the invariant culture, and dates are then shown in the
/// current short format. A value of "true" shows the "Common.Yes" text, and any other type is
/// converted with the current culture.
/// </summary>
public static class CustomField
{
    /// <summary>A custom field's value as the user reads it.</summary>
    public static string GetValue(IEntityMeta meta, object value) => meta.FieldType switch
    {
        CustomFieldType.Date => Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToShortDateString(),
        CustomFieldType.CheckBox => LanguageService.GetString(Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? "Common.Yes" : "Common.No"),
        _ => Convert.ToString(value, CultureInfo.CurrentCulture)
    };
}
