// Stands in for Firebase.Extensions.TaskExtension: continuations that run on the engine's main
// thread, here the stand-in engine's frame scheduler.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task _task, Action<Task> _continuation)
        {
            return _task.ContinueWith(_continuation, EngineDriver.MainThread);
        }

        public static Task ContinueWithOnMainThread<T>(this Task<T> _task, Action<Task<T>> _continuation)
        {
            return _task.ContinueWith(_continuation, EngineDriver.MainThread);
        }
    }
}
