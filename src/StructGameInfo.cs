using System;
using UnityEngine;

/// <summary>
/// One more-games entry: store link, button text and colours (from the feed's JSON), and its
/// banner and icon images.
/// </summary>
[Serializable]
public class StructGameInfo
{
    public string StoerURL;
    public string DownloadBtnTxt;
    public Color DownloadBtnColor;
    public Color DownloadBtnTxtColor;
    public Color ArrowColor;
    public Color CloseBtnColor;
    public Color DotSelectedColor;
    public Color DotUnSelectedColor;
    public Texture2D m_Image;
    public Texture2D m_Icon;
}
