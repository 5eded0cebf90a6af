using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Framework.SMS;

/// <summary>
/// Asks the SMS module for a new message to the item, at one of its phone numbers.
/// </summary>
public class NewSMSFromEntityItemEventArgs : System.EventArgs
{
    public NewSMSFromEntityItemEventArgs(IEntityItem entityItem, IList<PhoneNumber> phoneNumbers)
    {
        EntityItem = entityItem;
        PhoneNumbers = phoneNumbers;
    }

    public IEntityItem EntityItem { get; }
    public IList<PhoneNumber> PhoneNumbers { get; }
}
