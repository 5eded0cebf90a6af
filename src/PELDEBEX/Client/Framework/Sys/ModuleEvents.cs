/*
 * Keeps a list of handlers for each event key; Add appends to it, even a handler that is already
 * there, and Raise calls each handler in the order it was added.
 */
using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Sys;

/// <summary>
/// The events a module raises, by key, with the handlers added to each.
/// </summary>
public class ModuleEvents
{
    private readonly Dictionary<string, List<EventModuleHandler>> m_handlers = new Dictionary<string, List<EventModuleHandler>>();

    public void Add(string eventKey, EventModuleHandler handler)
    {
        if (!m_handlers.TryGetValue(eventKey, out List<EventModuleHandler> handlers)) m_handlers[eventKey] = handlers = new List<EventModuleHandler>();
        handlers.Add(handler);
    }

    public void Raise(string eventKey, object module, System.EventArgs args)
    {
        // Raising a key that has no handlers does nothing.
        if (!m_handlers.TryGetValue(eventKey, out List<EventModuleHandler> handlers)) return;
        // Iterating over a copy lets a handler add handlers during Raise; handlers added that way
        // run from the next Raise.
        foreach (EventModuleHandler handler in handlers.ToArray()) handler(eventKey, module, args);
    }
}
