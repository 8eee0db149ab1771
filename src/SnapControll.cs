using System;
using UnityEngine;

/// <summary>
/// Snaps the more-games scroll view to one entry at a time: the content slides by whole item
/// widths, and listeners hear which entry is centred.
/// </summary>
public class SnapControll : MonoBehaviour
{
    const float snapTime = 0.25f;
    public event Action<int> OnCenterIndex;
    public bool bIsSnapOver = true;
    public int CurrentSelectedIndex;
    public RectTransform content;
    public float itemWidth;
    // Number of entries, handed over by ScrollControler.Setup.
    public int itemCount;
    float startX;
    float targetX;
    float elapsed;

    public void ScrollToNext(bool left)
    {
        SnapToIndex(left ? CurrentSelectedIndex - 1 : CurrentSelectedIndex + 1);
    }

    public void SnapToIndex(int index)
    {
        if (itemCount <= 0)
        {
            return;
        }
        index = Mathf.Clamp(index, 0, itemCount - 1);
        CurrentSelectedIndex = index;
        startX = content.localPosition.x;
        targetX = -index * itemWidth;
        elapsed = 0f;
        bIsSnapOver = false;
        Debug.Log("Snap to entry " + index);
        if (OnCenterIndex != null)
        {
            OnCenterIndex(index);
        }
    }

    void Update()
    {
        if (bIsSnapOver)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / snapTime);
        Vector3 position = content.localPosition;
        position.x = Mathf.Lerp(startX, targetX, t);
        content.localPosition = position;
        if (t >= 1f)
        {
            bIsSnapOver = true;
        }
    }
}
