using NorvaDex.Patterns;

namespace NorvaDex.Interfaces
{
    /// <summary>
    /// Registered by Type against a notification key. Execute receives the notification sent under
    /// that key.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// 执行，由 Controller 调用
        /// </summary>
        /// <param name="notification">发送的消息</param>
        void Execute(INotification notification);
    }
}
