namespace PELDEBEX.Client.Framework.Main.ContentPanel.EventArgs;

/// <summary>
/// Asks the content panel to show content of the kind.
/// </summary>
public class CurrentContentArgs : System.EventArgs
{
    public CurrentContentArgs(ItemType itemType) => ItemType = itemType;

    public ItemType ItemType { get; }
}
