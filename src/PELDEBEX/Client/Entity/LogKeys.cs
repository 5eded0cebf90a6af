namespace PELDEBEX.Client.Entity;

/// <summary>
/// Log messages of the business panel commands.
/// </summary>
public static class LogKeys
{
    public const string DeleteItemError = "Deleting or removing an item failed.";
    public const string NewLetterError = "Writing a letter failed.";
    public const string NewEmailOthersErr = "Reading the item's email addresses failed.";
    public const string CopyClipboardThread = "Copying email addresses to the clipboard on thread {ThreadName}.";
}
