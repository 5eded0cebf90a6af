/*
 * A recipient of an email, given by display name and address.
 */
namespace PELDEBEX.Utils.Mail;

public class EmailRecipient
{
    public string Name { get; set; }
    public string Address { get; set; }
}
