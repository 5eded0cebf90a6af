namespace PELDEBEX.Client.Framework.Main.ContentPanel.EventArgs;

/// <summary>
/// What the content panel shows.
/// </summary>
public enum ItemType
{
    Module
}
