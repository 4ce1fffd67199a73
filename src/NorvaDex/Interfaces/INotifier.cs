/*
 * Sending by name alone; Facade's implementation passes a null body.
 */
namespace NorvaDex.Interfaces
{
    public interface INotifier
    {
        void SendNotification(int notificationName);
    }
}
