/*
 * Vibrates an Android device for the given number of milliseconds, unless the player has turned
 * vibration off.
 */
using UnityEngine;

public static class VibratorWrapper
{
    static AndroidJavaObject vibrator = null;
    /// <summary>
    /// The static constructor fetches the Android vibrator service once, on first use.
    /// </summary>
    static VibratorWrapper()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        vibrator = activity.Call<AndroidJavaObject>("getSystemService", "vibrator");
    }

    public static void Vibrate(long time)
    {
        if (Global.lvl_vibro == 0)
            return;
        vibrator.Call("vibrate", time);
    }
}
