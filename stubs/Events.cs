// Stand-in for the engine's events (UnityEngine.Events): a list of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public class UnityEvent<T0>
{
    private readonly List<Action<T0>> listeners = new List<Action<T0>>();

    public void AddListener(Action<T0> call) => listeners.Add(call);

    public void Invoke(T0 arg0)
    {
        foreach (Action<T0> listener in listeners)
            listener(arg0);
    }
}
