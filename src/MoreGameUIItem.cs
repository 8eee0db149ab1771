/*
 * Shows one game entry. Init stores its StructGameInfo and fills in the image, the download button
 * colours and the label, and both buttons open the entry's store URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreGameUIItem : MonoBehaviour
{
    [SerializeField]
    private RawImage _image = null;
    [SerializeField]
    private Button _openURLBtn = null;
    [SerializeField]
    private Button _downloadBtn = null;

    private StructGameInfo m_GameInfo;
    
    // Start is called before the first frame update
    void Start()
    {
        _openURLBtn.onClick.AddListener(() => { OnOpenURLClick(); });
        _downloadBtn.onClick.AddListener(() => { OnOpenURLClick(); });
    }

    /// <summary>
    /// MoreGameScreen calls this right after instantiating the item, before Start adds the
    /// listeners, so m_GameInfo is set before any click.
    /// </summary>
    public void Init(StructGameInfo _info)
    {
        m_GameInfo = _info;
        SetData();
    }
    private void SetData()
    {
        _image.texture = m_GameInfo.m_Image;
        _image.SetNativeSize();
        // All four ColorBlock states get one colour, so the button looks the same in every state.
        // ColorBlock is a struct, so it has to be assigned back to take effect.
        ColorBlock colors = _downloadBtn.colors;
        colors.normalColor = m_GameInfo.DownloadBtnColor;
        colors.pressedColor = m_GameInfo.DownloadBtnColor;
        colors.highlightedColor = m_GameInfo.DownloadBtnColor;

        colors.disabledColor = m_GameInfo.DownloadBtnColor;
        _downloadBtn.colors = colors;

        Text txt = _downloadBtn.GetComponentInChildren<Text>();
        txt.text = m_GameInfo.DownloadBtnTxt;
        txt.color = m_GameInfo.DownloadBtnTxtColor;
    }

    private void OnOpenURLClick()
    {
        Application.OpenURL(m_GameInfo.StoerURL);
    }
}
