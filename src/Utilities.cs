using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Utilities
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }

    /// <summary>
    /// Runs work off the main thread and calls back on the main thread, in a later frame.
    /// </summary>
    public static class ThreadingUtilities
    {
        private static readonly ConcurrentQueue<Action> _callbacks = new ConcurrentQueue<Action>();
        private static CallbackRunner _runner;

        public static void Run(Action work, Action onDone, Action<Exception> onError)
        {
            // Called on the main thread, so the runner object can be made here.
            if (_runner == null)
            {
                var go = new GameObject("ThreadingUtilities");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<CallbackRunner>();
            }

            Task.Run(() =>
            {
                try
                {
                    work();
                    if (onDone != null) _callbacks.Enqueue(onDone);
                }
                catch (Exception e)
                {
                    if (onError != null) _callbacks.Enqueue(() => onError(e));
                }
            });
        }

        private class CallbackRunner : MonoBehaviour
        {
            private void Update()
            {
                Action callback;
                while (_callbacks.TryDequeue(out callback))
                    callback();
            }
        }
    }
}
