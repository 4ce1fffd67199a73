/*
 * Command registry contract that maps integer notification names to command types, executes them
 * for a notification, and removes or queries registrations.
 */
using System;
using NorvaDex.Patterns;

namespace NorvaDex.Interfaces
{
    public interface IController
    {
        void RegisterCommand(int notificationName, Type commandType);

        void ExecuteCommand(INotification notification);

        void RemoveCommand(int notificationName);

        bool HasCommand(int notificationName);
    }
}
