namespace PELDEBEX.Client.Framework.Common;

/// <summary>
/// Module keys and actions of the map.
/// </summary>
public static class ActionConstants
{
    public const string GoogleMaps = "Map.GoogleMaps";

    /// <summary>Answers an <see cref="Map.EventArgs.IsMapLoadedEventArgs"/>.</summary>
    public const string MapIsLoaded = nameof(MapIsLoaded);

    /// <summary>Shows the addresses of a <see cref="Map.EventArgs.FindLocationEventArgs"/>.</summary>
    public const string FindLocation = nameof(FindLocation);
}
