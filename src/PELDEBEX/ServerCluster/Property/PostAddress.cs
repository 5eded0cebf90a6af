using System;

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
}
