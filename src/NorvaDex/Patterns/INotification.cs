namespace NorvaDex.Patterns
{
    /// <summary>
    /// A notification: its int name and an optional body (a billing result carries the billing id).
    /// </summary>
    public interface INotification
    {
        int Name { get; }

        object Body { get; }
    }
}
