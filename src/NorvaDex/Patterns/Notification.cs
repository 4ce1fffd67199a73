/*
 * Facade builds one per send; its name and body are set only by the constructor.
 */
namespace NorvaDex.Patterns
{
    public class Notification : INotification
    {
        public Notification(int name, object body)
        {
            Name = name;
            Body = body;
        }

        public int Name { get; private set; }

        public object Body { get; private set; }
    }
}
