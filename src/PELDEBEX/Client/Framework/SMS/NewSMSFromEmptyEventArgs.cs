namespace PELDEBEX.Client.Framework.SMS;

/// <summary>
/// Asks the SMS module for a new message without recipient.
/// </summary>
public class NewSMSFromEmptyEventArgs : System.EventArgs
{
}
