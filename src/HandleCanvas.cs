using UnityEngine;

/// <summary>
/// Match canvas: click sound for its buttons.
/// </summary>
public class HandleCanvas : MonoBehaviour
{
    public static HandleCanvas instance;
    public AudioSource clickSound;

    void Awake()
    {
        instance = this;
    }

    public void buttonClick()
    {
        if (GameControler.SharedInstance.isSoundOn)
        {
            clickSound.Play();
        }
    }
}
