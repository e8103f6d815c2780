// Replacement for the Signals library: a string-keyed publish and subscribe.
using System;
using System.Collections.Generic;

namespace Signals
{
    public class SignalManager
    {
        public static SignalManager Instance { get; } = new SignalManager();

        readonly Dictionary<string, Action> handlers = new Dictionary<string, Action>();

        public void Register(string signal, Action handler)
        {
            handlers.TryGetValue(signal, out Action current);
            handlers[signal] = current + handler;
        }

        public void Publish(string signal)
        {
            if (handlers.TryGetValue(signal, out Action handler)) handler?.Invoke();
        }

        public void Clear(string signal) { handlers.Remove(signal); }
    }
}
