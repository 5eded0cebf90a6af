namespace PELDEBEX.Client.Framework.Main.BusinessPanel.Enums;

/// <summary>
/// The events the business panel raises, keyed "Main.BusinessPanel.EventKeys.&lt;name&gt;".
/// </summary>
public enum EventKeys
{
    SelectedEntitiesChanged
}
