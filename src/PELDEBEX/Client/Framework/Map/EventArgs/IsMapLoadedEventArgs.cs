namespace PELDEBEX.Client.Framework.Map.EventArgs;

/// <summary>
/// The map's answer whether it is ready for locations.
/// </summary>
public class IsMapLoadedEventArgs : System.EventArgs
{
    public IsMapLoadedEventArgs(bool isLoaded) => IsLoaded = isLoaded;

    public bool IsLoaded { get; }
}
