// Stands in for the engine's UnityEngine.AndroidJavaObject (calls into Android's Java). Answers only the chain that Helpers.uniqueID makes: UnityPlayer.currentActivity,
// getContentResolver(), Settings.Secure.getString(resolver, "android_id") -> DEVICE_ID setting
// (default "device-0001").
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string _className, params object[] _args)
        {
            className = _className;
        }

        /// <summary>
        /// Only getContentResolver is answered and no Java is reached; any other call throws here,
        /// where Unity would invoke the Java method.
        /// </summary>
        public T Call<T>(string _method, params object[] _args)
        {
            if (_method == "getContentResolver") return (T)(object)new AndroidJavaObject("android.content.ContentResolver");
            throw new NotSupportedException("Java call " + className + "." + _method);
        }

        public T GetStatic<T>(string _field)
        {
            if (_field == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new NotSupportedException("Java field " + className + "." + _field);
        }

        public T CallStatic<T>(string _method, params object[] _args)
        {
            if (className == "android.provider.Settings$Secure" && _method == "getString" && _args.Length == 2 && (_args[1] as string) == "android_id")
            {
                return (T)(object)StandIn.Setting("DEVICE_ID", "device-0001");
            }
            throw new NotSupportedException("Java call " + className + "." + _method);
        }
    }
}
