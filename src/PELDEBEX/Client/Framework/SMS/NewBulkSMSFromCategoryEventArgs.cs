using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Framework.SMS;

/// <summary>
/// Asks the SMS module for one message to each member of the categories.
/// </summary>
public class NewBulkSMSFromCategoryEventArgs : System.EventArgs
{
    public NewBulkSMSFromCategoryEventArgs(IList<IEntityItem> items) => Items = items;

    public IList<IEntityItem> Items { get; }
}
