/*
 * Bundles a contact for transfer with its email, postal and phone lists, extension data and custom
 * field definitions. Every member starts as a new empty object or list, so a fresh instance can be
 * filled without null checks.
 */
using PELDEBEX.Client.Framework.Container;
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Extension;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.ServerCluster.Object;

[Serializable]
public class ContactLong
{
    public Contact Contact { get; set; } = new Contact();
    public List<EmailAddress> EmailAddresses { get; set; } = new List<EmailAddress>();
    public List<PostAddress> PostAddresses { get; set; } = new List<PostAddress>();
    public List<PhoneNumber> PhoneNumbers { get; set; } = new List<PhoneNumber>();
    public ExtensionData Extension { get; set; } = new ExtensionData();
    public List<ContactMeta> ContactMetas { get; set; } = new List<ContactMeta>();
}
