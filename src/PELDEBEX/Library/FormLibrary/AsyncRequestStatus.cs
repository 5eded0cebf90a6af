/*
 * Kinds of progress report a long request can give.
 */
namespace PELDEBEX.Library.FormLibrary;

public enum AsyncRequestStatus
{
    Status,
    Completed,
    Canceled
}
