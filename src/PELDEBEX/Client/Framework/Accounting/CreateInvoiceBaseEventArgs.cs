using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Accounting;

/// <summary>
/// Asks the invoice module for a new estimate or invoice to the entity, from the template (empty: the default).
/// </summary>
public class CreateInvoiceBaseEventArgs : System.EventArgs
{
    public CreateInvoiceBaseEventArgs(ServerCluster.Object.Entity entity, InvoiceType invoiceType, Guid templateId)
    {
        Entity = entity;
        InvoiceType = invoiceType;
        TemplateId = templateId;
    }

    public ServerCluster.Object.Entity Entity { get; }
    public InvoiceType InvoiceType { get; }
    public Guid TemplateId { get; }
}
