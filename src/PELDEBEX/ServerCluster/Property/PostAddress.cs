/*
 * A serializable labelled postal address that copies itself and prints on one line; for Street1
 * "Main St", Zip "123" and nothing else, ToString gives "Main St, 123", since blank parts and
 * their commas drop out.
 */
using System;
using System.Linq;

namespace PELDEBEX.ServerCluster.Property;

[Serializable]
public class PostAddress
{
    public Guid Id { get; set; }
    public string Label { get; set; }
    public bool IsDefault { get; set; }
    public string Street1 { get; set; }
    public string Street2 { get; set; }
    public string Street3 { get; set; }
    public string Street4 { get; set; }
    public string Zip { get; set; }
    public string City { get; set; }
    public string Region { get; set; }
    public string Country { get; set; }

    /// <summary>
    /// Every field is a string, Guid or bool, so setting a property on the shallow copy leaves the
    /// source unchanged.
    /// </summary>
    public PostAddress Clone() => (PostAddress)MemberwiseClone();

    /// <summary>The address on one line: streets, zip and city, region, country.</summary>
    public override string ToString() => string.Join(", ", new[] { Street1, Street2, Street3, Street4, $"{Zip} {City}".Trim(), Region, Country }
        .Where(m => !string.IsNullOrWhiteSpace(m)));
}
