/*
 * Creates ILogger objects that write each enabled message as one line, holding local time, level,
 * logger name and formatted text, to System.Diagnostics.Trace, so the configured trace listeners
 * receive it.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Utils.Common;

/// <summary>
/// Creates the client's loggers; they write to the trace listeners.
/// </summary>
public static class AppLogger
{
    /// <summary>
    /// A null type gets the fallback name PELDEBEX.
    /// </summary>
    public static ILogger CreateLogger(Type type) => new TraceLogger(type?.FullName ?? "PELDEBEX");

    private class TraceLogger : ILogger
    {
        private readonly string m_name;

        public TraceLogger(string name) => m_name = name;

        public IDisposable BeginScope<TState>(TState state) => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // An exception is appended in full after a newline, so its stack trace follows the
            // message.
            Trace.WriteLine($"{DateTime.Now:u} {logLevel} {m_name}: {formatter(state, exception)}{(exception == null ? "" : Environment.NewLine + exception)}");
        }
    }
}
