/*
 * Joins the country code, number and extension of a phone number into one printed string.
 */
using System.Text;

namespace PELDEBEX.Library.ClientLibrary;

public static class PhoneNumber
{
    /// <summary>The number as printed: "+country number x extension".</summary>
    public static string FormatPhoneNumber(ServerCluster.Property.PhoneNumber phoneNumber)
    {
        var text = new StringBuilder();
        // Strips a leading plus before adding one, so "+44" and "44" both give "+44 ".
        if (!string.IsNullOrWhiteSpace(phoneNumber.CountryCode)) text.Append('+').Append(phoneNumber.CountryCode.Trim().TrimStart('+')).Append(' ');
        text.Append(phoneNumber.Number?.Trim());
        // The extension follows " x", as in "555 x12".
        if (!string.IsNullOrWhiteSpace(phoneNumber.Extension)) text.Append(" x").Append(phoneNumber.Extension.Trim());
        return text.ToString();
    }
}
