/*
 * Caches contact items by id in a locked dictionary. LoadAllContacts refills it from the server,
 * and UpdateCache or DeleteCache replace or drop single entries. ContactFromContactId does not
 * look in the cache: it reads the server every time. ContactsFromEntity gets related ids first,
 * then reads each contact with its own call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Cache.Shared;

/// <summary>
/// The client's cache of contacts, read through the server.
/// </summary>
public static class ContactDB
{
    /// <summary>
    /// Shared across callers; every access locks on it.
    /// </summary>
    private static readonly Dictionary<Guid, ContactItem> m_items = new Dictionary<Guid, ContactItem>();

    public static IList<ContactItem> LoadAllContacts()
    {
        lock (m_items)
        {
            // Cleared first so that contacts deleted on the server don't remain.
            m_items.Clear();
            foreach (ContactLong contactLong in ServerProvider.Server.ContactDB.LoadAll())
                m_items[contactLong.Contact.Id] = new ContactItem(contactLong);
            return m_items.Values.ToList();
        }
    }

    public static ContactLong Read(Guid contactId) => ServerProvider.Server.ContactDB.Read(contactId);

    /// <summary>
    /// Returns null when the server has no such contact.
    /// </summary>
    public static ContactItem ContactFromContactId(Guid contactId) => Read(contactId) is ContactLong contactLong ? new ContactItem(contactLong) : null;
    /// <summary>The contacts related to the entity by the relation.</summary>
    public static ContactItem[] ContactsFromEntity(IEntityItem entity, EntityRelationType relationType) =>
        EntityRelationDB.ListAllIds(entity.EntityType, entity.Id, EntityType.Contact, relationType).Select(m => new ContactItem(Read(m))).ToArray();

    public static void UpdateCache(object sender, ContactLong contactLong)
    {
        // Overwrites any cached item for the id, or adds one if none.
        lock (m_items) m_items[contactLong.Contact.Id] = new ContactItem(contactLong);
    }

    public static void DeleteCache(object sender, Guid contactId)
    {
        lock (m_items) m_items.Remove(contactId);
    }
}
