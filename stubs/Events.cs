// Stand-in for UnityEngine.Events (UnityEvent, UnityEvent<T>): Unity is not here. Only run-time
// listeners, as the scripts add them.
using System;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        event Action _listeners;

        public void AddListener(Action call)
        {
            _listeners += call;
        }

        public void Invoke()
        {
            _listeners?.Invoke();
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        event Action<T> _listeners;

        public void AddListener(Action<T> call)
        {
            _listeners += call;
        }

        public void Invoke(T arg)
        {
            _listeners?.Invoke(arg);
        }
    }
}
