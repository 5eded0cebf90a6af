using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Framework.Phone.LineManager.EventArgs;

/// <summary>
/// Asks the dialer to call the item.
/// </summary>
public class DialerLoadArgs : System.EventArgs
{
    public DialerLoadArgs(IEntityItem entityItem) => EntityItem = entityItem;

    public IEntityItem EntityItem { get; }
}
