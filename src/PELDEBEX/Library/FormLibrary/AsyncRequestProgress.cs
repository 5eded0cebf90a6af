namespace PELDEBEX.Library.FormLibrary;

/// <summary>
/// How far a long request has come.
/// </summary>
public class AsyncRequestProgress
{
    public AsyncRequestProgress(AsyncRequestStatus status, int done, int total, string text)
    {
        Status = status;
        Done = done;
        Total = total;
        Text = text;
    }

    public AsyncRequestStatus Status { get; }
    public int Done { get; }
    public int Total { get; }
    public string Text { get; }
}
