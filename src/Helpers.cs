using UnityEngine;

public static class Helpers
{
    /// <summary>
    /// Reads the Android ANDROID_ID through JNI, so it only works on an Android device; each read
    /// makes new Java objects.
    /// </summary>
    public static string uniqueID
    {
        get
        {
            // Capturem l'objecte de cridar al java nadiu d'android
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // Agafem l'activitat actual de l'UnityPlayer
            AndroidJavaObject currentActivityObject = player.GetStatic<AndroidJavaObject>("currentActivity");
            // Agafem el content resolver de l'activitat
            AndroidJavaObject contentResolver = currentActivityObject.Call<AndroidJavaObject>("getContentResolver");
            // Classe de settings segurs d'android per consultar la id del device
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            // En fi, que ens pilli la id del device (ANDROID_ID, en teoria la que s'ha de fer servir en comptes de l'IMEI)
            return secure.CallStatic<string>("getString", contentResolver, "android_id");
        }
    }

    public static string uniqueID_time
    {
        // Con fecha, para los deniesgaitses altamente improbables
        get
        {
            // Ticks are 100 ns units of local time, so two ids made on the same device differ
            // unless made in the same tick.
            return uniqueID + "_" + System.DateTime.Now.Ticks.ToString();
        }
    }
}
