using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The more-games entries read from the feed.
/// </summary>
public class GameInfoSo : ScriptableObject
{
    public List<StructGameInfo> GameInfoList = new List<StructGameInfo>();
}
