// Stand-in for the maker's device utilities (RGPlugins.Utilities): ShowToast shows the message through
// the device's Toast class and keeps it in AndroidUtil.Toasts.
using System.Collections.Generic;
using UnityEngine;

namespace RGPlugins.Utilities
{
    public enum ToastDuration
    {
        Short,
        Long
    }

    public enum ToastPosition
    {
        Top,
        Center,
        Bottom
    }

    public static class AndroidUtil
    {
        // Every toast shown, as its text.
        public static readonly List<string> Toasts = new List<string>();

        public static void ShowToast(string message, ToastDuration duration, ToastPosition position)
        {
            Toasts.Add(message);
            AndroidJavaObject activity = AndroidNativeManager.GetAndroidJavaObject_Static("com.unity3d.player.UnityPlayer", "currentActivity");
            AndroidJavaObject toast = new AndroidJavaClass("android.widget.Toast").CallStatic<AndroidJavaObject>("makeText", activity, message, (int)duration);
            // Android's Gravity values TOP, CENTER and BOTTOM.
            int gravity = position == ToastPosition.Top ? 48 : position == ToastPosition.Center ? 17 : 80;
            toast.Call("setGravity", gravity, 0, 0);
            toast.Call("show");
        }
    }
}
