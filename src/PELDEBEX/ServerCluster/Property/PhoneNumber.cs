/*
 * A serializable labelled phone number with country code and extension, whose text form is the
 * bare Number alone.
 */
using System;

namespace PELDEBEX.ServerCluster.Property;

[Serializable]
public class PhoneNumber
{
    public Guid Id { get; set; }
    public string Label { get; set; }
    public bool IsDefault { get; set; }
    public string CountryCode { get; set; }
    public string Number { get; set; }
    public string Extension { get; set; }

    public override string ToString() => Number;
}
