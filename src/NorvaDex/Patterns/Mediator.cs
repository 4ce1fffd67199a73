using System.Collections.Generic;

namespace NorvaDex.Patterns
{
    /// <summary>
    /// Receives the notifications it lists. Each subclass is registered under its own type name, so
    /// the lobby's and the race's mediators are told apart by HasMediator.
    /// </summary>
    public abstract class Mediator
    {
        public string MediatorName
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// 注册时由 Facade 调用
        /// </summary>
        public virtual void OnRegister()
        {
        }

        public virtual IList<int> ListNotificationInterests()
        {
            return new List<int>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }
    }
}
