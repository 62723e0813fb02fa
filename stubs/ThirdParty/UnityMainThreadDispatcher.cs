// Stand-in for the UnityMainThreadDispatcher helper: actions queued from any thread run in the next frame's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static readonly Queue<Action> s_Queue = new Queue<Action>();
    private static UnityMainThreadDispatcher s_Instance;

    // Called from other threads too, so it only hands out the instance that the scene holds.
    public static UnityMainThreadDispatcher Instance()
    {
        var instance = s_Instance;
        if (ReferenceEquals(instance, null))
            throw new Exception("UnityMainThreadDispatcher could not find the UnityMainThreadDispatcher object. Please ensure you have added it to your scene.");
        return instance;
    }

    private void Awake()
    {
        if (ReferenceEquals(s_Instance, null)) s_Instance = this;
    }

    internal static void Clear()
    {
        lock (s_Queue) s_Queue.Clear();
    }

    public void Enqueue(Action action)
    {
        lock (s_Queue) s_Queue.Enqueue(action);
    }

    private void Update()
    {
        while (true)
        {
            Action next;
            lock (s_Queue)
            {
                if (s_Queue.Count == 0) return;
                next = s_Queue.Dequeue();
            }
            next();
        }
    }

    private void OnDestroy()
    {
        if (ReferenceEquals(s_Instance, this)) s_Instance = null;
    }
}
