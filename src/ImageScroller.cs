/*
 * Cycles this object's Image through the sprites list, one step every 0.1 seconds, between
 * startScrolling and stopScrolling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opponent card while searching: cycles its picture through the sprites.
/// </summary>
public class ImageScroller : MonoBehaviour
{
    const float interval = 0.1f;
    public List<Sprite> sprites = new List<Sprite>();
    bool isScrolling;
    float elapsed;
    int index;

    public void startScrolling()
    {
        isScrolling = true;
        elapsed = 0f;
    }

    public void stopScrolling()
    {
        isScrolling = false;
    }

    void Update()
    {
        // An empty list would make the modulo below divide by zero, so nothing happens then.
        if (!isScrolling || sprites.Count == 0)
        {
            return;
        }
        elapsed += Time.deltaTime;
        // Catches up on long frames: a 0.25 s frame advances two sprites and keeps 0.05 s for the
        // next frame.
        while (elapsed >= interval)
        {
            elapsed -= interval;
            // Wraps to 0 after the last sprite; index survives a stop, so scrolling resumes where
            // it left off.
            index = (index + 1) % sprites.Count;
            GetComponent<Image>().sprite = sprites[index];
        }
    }
}
