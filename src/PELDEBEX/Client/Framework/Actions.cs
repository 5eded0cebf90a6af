using System;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Framework;

/// <summary>
/// The action bus: hands an action to the module loaded under its key.
/// </summary>
public static class Actions
{
    private static readonly ILogger m_logger = AppLogger.CreateLogger(typeof(Actions));

    public static object PerformAction(string moduleKey, string actionKey, object sender, EventArgs args)
    {
        ModuleInfo module = ModuleInfoCollection.InstanceOf()[moduleKey];
        if (module.PrimaryModule == null)
        {
            m_logger.LogWarning("No module is loaded under {0}; action {1} not performed.", moduleKey, actionKey);
            return null;
        }
        return module.PrimaryModule.PerformAction(actionKey, sender, args);
    }
}
