using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs an active object named PluginVersionText with a Text component when Start runs.
/// </summary>
public class GetPluginVersionScript : MonoBehaviour
{
    GameObject Text;

    void Start()
    {
        Text = GameObject.Find("PluginVersionText");
        Text.GetComponent<Text>().text = IronSource.pluginVersion();
    }

    void Update()
    {

    }
}
