using UnityEngine;

/// <summary>
/// Trace helper: normal text to Debug.Log, errors to Debug.LogError.
/// </summary>
public static class LogHandller
{
    public static void printNormalText(string text)
    {
        Debug.Log(text);
    }

    public static void printErrorText(string text)
    {
        Debug.LogError(text);
    }
}
