using System;

namespace PELDEBEX.Client.Access.Cache;

/// <summary>
/// The server refused a change by one of its rules.
/// </summary>
public class AccessCacheException : Exception
{
    public AccessCacheException(AccessCacheExceptionType exceptionType) : base(exceptionType.ToString()) => ExceptionType = exceptionType;

    public AccessCacheExceptionType ExceptionType { get; }
}
