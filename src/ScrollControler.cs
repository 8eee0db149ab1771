using UnityEngine;

/// <summary>
/// Front of the more-games scroll view: counts the entries and moves the snap to an index.
/// </summary>
public class ScrollControler : MonoBehaviour
{
    public SnapControll snapControll;

    public int CurrentSelectedIndex { get; set; }

    public void Setup()
    {
        snapControll.itemCount = snapControll.content.childCount;
        Debug.Log("More games entries: " + snapControll.itemCount);
    }

    public void scrollToIndex(int index)
    {
        snapControll.SnapToIndex(index);
        CurrentSelectedIndex = snapControll.CurrentSelectedIndex;
    }
}
