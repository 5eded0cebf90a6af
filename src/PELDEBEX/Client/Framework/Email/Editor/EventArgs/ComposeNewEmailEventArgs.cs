using System.Collections.Generic;
using PELDEBEX.Utils.Mail;

namespace PELDEBEX.Client.Framework.Email.Editor.EventArgs;

/// <summary>
/// Asks the mail composer for a new email to the recipients; one to a project carries the project's ticket id.
/// </summary>
public class ComposeNewEmailEventArgs : System.EventArgs
{
    public ComposeNewEmailEventArgs(IList<EmailRecipient> recipients = null, string ticketId = null, ComposeNewEmailType composeType = ComposeNewEmailType.New)
    {
        Recipients = recipients;
        TicketId = ticketId;
        ComposeType = composeType;
    }

    public IList<EmailRecipient> Recipients { get; }
    public string TicketId { get; }
    public ComposeNewEmailType ComposeType { get; }
}
