// Replacement for the maker's Docmo_Common library: events delivered to their subscribers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Docmo_Common.Infrastructure
{
    /// <summary>
    /// Hands each published event to the handlers subscribed to its type.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Calls every handler subscribed to events of type T.
        /// </summary>
        /// <param name="eventToPublish">The event, which may be null.</param>
        void Publish<T>(T eventToPublish);

        /// <summary>
        /// Adds a handler for events of type T.
        /// </summary>
        /// <param name="handler">The handler to call.</param>
        void Subscribe<T>(Action<T> handler);
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, List<Delegate>> handlers = new Dictionary<Type, List<Delegate>>();

        public void Publish<T>(T eventToPublish)
        {
            List<Delegate> subscribers;
            lock (handlers)
            {
                if (!handlers.TryGetValue(typeof(T), out subscribers))
                    return;
                subscribers = subscribers.ToList();
            }
            foreach (Action<T> handler in subscribers)
                handler(eventToPublish);
        }

        public void Subscribe<T>(Action<T> handler)
        {
            lock (handlers)
            {
                if (!handlers.ContainsKey(typeof(T)))
                    handlers[typeof(T)] = new List<Delegate>();
                handlers[typeof(T)].Add(handler);
            }
        }
    }

    #region [ Events ]

    public class ShowBusyEvent { }

    public class HideBusyEvent { }

    public class LoginSuccessfulEvent { }

    public class LogoutEvent { }

    public class CloseWindowEvent
    {
        public string ClosedWindowName { get; set; }
        public bool RefreshNeeded { get; set; }
    }

    #endregion
}
