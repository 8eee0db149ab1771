/*
 * Shows the IronSource plugin version in the scene object named "PluginVersionText" at startup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetPluginVersionScript : MonoBehaviour
{
    GameObject pluginVersionText;

    void Start()
    {
        pluginVersionText = GameObject.Find("PluginVersionText");
        pluginVersionText.GetComponent<Text>().text = IronSource.pluginVersion();
    }

    void Update()
    {

    }
}
