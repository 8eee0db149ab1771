using UnityEngine;

/// <summary>
/// Root of the match board; the gift screen, container and template live under it.
/// </summary>
public class BoardRotationHandller : MonoBehaviour
{
    public static BoardRotationHandller instance;

    void Awake()
    {
        instance = this;
    }
}
