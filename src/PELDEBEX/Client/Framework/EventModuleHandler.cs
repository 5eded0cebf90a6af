namespace PELDEBEX.Client.Framework;

/// <summary>Handles an event a module raises; returns what the module may want back, or null.</summary>
public delegate System.EventArgs EventModuleHandler(string eventKey, object module, System.EventArgs args);
