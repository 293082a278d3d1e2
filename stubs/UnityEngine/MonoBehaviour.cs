// Stands in for the engine's UnityEngine.MonoBehaviour: a script component whose Awake, OnEnable,
// Start, Update, OnDisable... EngineDriver calls, with coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool isOn;

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineDriver.StartCoroutine(this, _routine);
        }

        public void Invoke(string _methodName, float _time)
        {
            EngineDriver.AddInvoke(this, _methodName, _time);
        }
    }
}
