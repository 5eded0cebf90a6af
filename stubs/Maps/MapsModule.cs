// Stand-in for the Google Maps module (not the real map): registered under the map's module key, it answers that
// the map is loaded and logs the addresses it is asked to locate instead of showing them on a map.
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Common;
using PELDEBEX.Client.Framework.Map.EventArgs;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Stubs.Maps;

public class MapsModule : IModule
{
    private static readonly ILogger m_logger = AppLogger.CreateLogger(typeof(MapsModule));

    public static void Register() => ModuleInfoCollection.InstanceOf().Register(ActionConstants.GoogleMaps, new MapsModule());

    public object PerformAction(string actionKey, object sender, EventArgs e)
    {
        if (actionKey == ActionConstants.MapIsLoaded) return new IsMapLoadedEventArgs(true);
        if (actionKey == ActionConstants.FindLocation && e is FindLocationEventArgs args)
        {
            m_logger.LogInformation("Map from {Origin}: {Locations}", args.Origin?.ToString() ?? "-",
                string.Join("; ", args.Items.Zip(args.Addresses, (item, address) => $"{item.Name} at {address}")));
        }
        return null;
    }

    public void ShowUI(bool activate, Control parent, bool fill = true)
    {
    }

    public void AddSupportedEvent(string eventKey, EventModuleHandler handler, bool raiseNow = false)
    {
    }
}
