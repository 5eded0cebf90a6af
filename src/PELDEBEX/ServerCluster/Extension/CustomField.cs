using System;
using System.Globalization;
using PELDEBEX.ServerCluster.MetaData;

namespace PELDEBEX.ServerCluster.Extension;

public static class CustomField
{
    /// <summary>The custom field's value as users read it.</summary>
    public static string GetValue(IEntityMeta meta, object value) => Convert.ToString(value, CultureInfo.CurrentCulture);
}
