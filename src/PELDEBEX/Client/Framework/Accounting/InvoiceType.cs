/*
 * Tells the invoice module whether to produce an estimate or an invoice.
 */
namespace PELDEBEX.Client.Framework.Accounting;

public enum InvoiceType
{
    Estimate,
    Invoice
}
