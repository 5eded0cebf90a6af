using System;
using System.Windows.Forms;
using PELDEBEX.ServerCluster.License;

namespace PELDEBEX.Client.Global;

/// <summary>
/// What the whole client shares: the logged-in user, the main window and the licensed features.
/// </summary>
public static class Global
{
    public static Form FrmMain { get; set; }
    public static Guid LoginUserId { get; set; }
    public static Guid LoginContactId { get; set; }
    public static bool DoNotSaveDocumentTemplateToDepot { get; set; }
    public static int TaskWorkFlowMaxEntityAllowed { get; set; } = 50;

    /// <summary>Whether the licence holds the feature. The licence side refuses every feature here.</summary>
    public static bool IsEnabled(ClientFeatureType feature) => false;
}
