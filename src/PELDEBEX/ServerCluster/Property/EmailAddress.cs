/*
 * A serializable email address with id, label and default flag.
 */
using System;

namespace PELDEBEX.ServerCluster.Property;

[Serializable]
public class EmailAddress
{
    public Guid Id { get; set; }
    public string Email { get; set; }
    public string Label { get; set; }
    public bool IsDefault { get; set; }
}
