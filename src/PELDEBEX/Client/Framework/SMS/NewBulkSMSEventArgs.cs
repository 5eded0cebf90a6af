using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Framework.SMS;

/// <summary>
/// Asks the SMS module for one message to each of the contacts or companies.
/// </summary>
public class NewBulkSMSEventArgs : System.EventArgs
{
    public NewBulkSMSEventArgs(IList<IEntityItem> items) => Items = items;

    public IList<IEntityItem> Items { get; }
}
