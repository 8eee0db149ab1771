// Stand-in for the maker's native bridge helper (RGPlugins.AndroidNativeManager): static fields and
// calls of device classes, through the engine's AndroidJavaClass.
using UnityEngine;

namespace RGPlugins
{
    public static class AndroidNativeManager
    {
        public static AndroidJavaObject GetAndroidJavaObject_Static(string className, string fieldName)
        {
            return new AndroidJavaClass(className).GetStatic<AndroidJavaObject>(fieldName);
        }

        public static void CallStatic(string className, string methodName, params object[] args)
        {
            new AndroidJavaClass(className).CallStatic(methodName, args);
        }
    }
}
