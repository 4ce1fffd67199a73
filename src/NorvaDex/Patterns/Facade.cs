using System.Collections.Generic;
using NorvaDex.Interfaces;

namespace NorvaDex.Patterns
{
    /// <summary>
    /// Holds the registered mediators and hands each notification to those that list its name.
    /// </summary>
    public class Facade : INotifier
    {
        private static Facade _Instance;

        public static Facade Instance
        {
            get
            {
                if (_Instance == null) _Instance = new Facade();
                return _Instance;
            }
        }

        private readonly Dictionary<string, Mediator> mediatorMap = new Dictionary<string, Mediator>();

        /// <summary>
        /// A mediator registered under a name already taken replaces the old one.
        /// </summary>
        public void RegisterMediator(Mediator mediator)
        {
            mediatorMap[mediator.MediatorName] = mediator;
            mediator.OnRegister();
        }

        public Mediator RemoveMediator(string mediatorName)
        {
            Mediator mediator;
            if (mediatorMap.TryGetValue(mediatorName, out mediator))
            {
                mediatorMap.Remove(mediatorName);
            }
            return mediator;
        }

        public bool HasMediator(string mediatorName)
        {
            return mediatorMap.ContainsKey(mediatorName);
        }

        public void SendNotification(int notificationName)
        {
            SendNotification(notificationName, null);
        }

        /// <summary>
        /// A mediator removed by an earlier handler of the same notification no longer receives it.
        /// </summary>
        public void SendNotification(int notificationName, object body)
        {
            INotification notification = new Notification(notificationName, body);
            foreach (Mediator mediator in new List<Mediator>(mediatorMap.Values))
            {
                if (mediatorMap.ContainsValue(mediator) && mediator.ListNotificationInterests().Contains(notificationName))
                {
                    mediator.HandleNotification(notification);
                }
            }
        }
    }
}
