using UnityEngine;

/// <summary>
/// One bulb on the fortune wheel: blinks while the wheel turns, stays lit otherwise.
/// </summary>
public class BulbOnOff : MonoBehaviour
{
    const float interval = 0.2f;
    public GameObject light;
    bool isBlinking;
    float elapsed;

    public void startLight()
    {
        isBlinking = true;
        elapsed = 0f;
    }

    public void stopLight()
    {
        isBlinking = false;
        light.SetActive(true);
    }

    void Update()
    {
        if (!isBlinking)
        {
            return;
        }
        elapsed += Time.deltaTime;
        while (elapsed >= interval)
        {
            elapsed -= interval;
            light.SetActive(!light.activeSelf);
        }
    }
}
