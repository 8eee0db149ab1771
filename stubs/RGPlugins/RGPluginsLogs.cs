// Stand-in for the maker's plug-in log (RGPlugins.RGPluginsLogs): writes through the engine's log.
using UnityEngine;

namespace RGPlugins
{
    public static class RGPluginsLogs
    {
        public static void Log(object message)
        {
            Debug.Log("RGPlugins: " + message);
        }
    }
}
