// Stands in for the engine's UnityEngine.MonoBehaviour: a script component whose Awake, OnEnable,
// Start, Update, OnDisable... EngineDriver calls, with coroutines and Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool isOn;

        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineDriver.StartCoroutine(this, _routine);
        }

        public Coroutine StartCoroutine(string _methodName)
        {
            MethodInfo m = Messages.Find(GetType(), _methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine _routine)
        {
            if (_routine != null) _routine.done = true;
        }

        public void StopCoroutine(IEnumerator _routine)
        {
            EngineDriver.StopCoroutines(this, _routine);
        }

        public void StopAllCoroutines()
        {
            EngineDriver.StopCoroutines(this, null);
        }

        public void Invoke(string _methodName, float _time)
        {
            EngineDriver.AddInvoke(this, _methodName, _time, -1f);
        }

        public void InvokeRepeating(string _methodName, float _time, float _repeatRate)
        {
            EngineDriver.AddInvoke(this, _methodName, _time, _repeatRate);
        }

        public void CancelInvoke()
        {
            EngineDriver.CancelInvoke(this, null);
        }

        public void CancelInvoke(string _methodName)
        {
            EngineDriver.CancelInvoke(this, _methodName);
        }

        public bool IsInvoking(string _methodName)
        {
            return EngineDriver.IsInvoking(this, _methodName);
        }

        public static void print(object _message)
        {
            Debug.Log(_message);
        }
    }
}
