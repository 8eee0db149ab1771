/*
 * Holds the thumbnail ordering mode and the launch-session count as a ScriptableObject. An editor
 * context menu writes it as JSON under the file name RGMoreGameManger requests.
 */
using System.IO;
using UnityEngine;

[System.Serializable()]
public class RGMoreGameConfig : ScriptableObject
{
    [SerializeField]
    public MOREGAMES_THUMBNAIL_LOGIC m_ThumbnailLogic;

    [SerializeField]
    public int m_MoreGameOnLaunchSessionCnt;

    string AssetPath = "Assets/Resources/SeldeTroData/game_variable_api_files/cdn_files/MoreGames";

    [ContextMenu("Save to Json")]
    void SaveJson()
    {
        string path = AssetPath + "/MoreGameConfig.txt";

        string json = JsonUtility.ToJson(this);
        // FileMode.Create replaces any existing file with the fresh JSON.
        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            using (StreamWriter writer = new StreamWriter(fs))
            {
                writer.Write(json);
            }
        }

    }

}
