// Stand-in for the maker's plug-in manager (RGPlugins.PluginsManager): the game's downloaded data
// files, read from <Resources.RootPath>/SeldeTroData/game_variable_api_files/cdn_files/.
using System.IO;
using UnityEngine;

namespace RGPlugins
{
    public static class PluginsManager
    {
        // The text of the data file at that path below cdn_files, or null if there is none.
        public static string GetFileData(string path)
        {
            string file = Path.Combine(Resources.RootPath, "SeldeTroData", "game_variable_api_files", "cdn_files", path);
            if (!File.Exists(file))
            {
                RGPluginsLogs.Log("PluginsManager: no data file " + path);
                return null;
            }
            return File.ReadAllText(file);
        }
    }
}
