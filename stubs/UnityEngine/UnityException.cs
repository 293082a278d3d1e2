// Stands in for the engine's UnityEngine.UnityException.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string _message) : base(_message)
        {
        }
    }
}
