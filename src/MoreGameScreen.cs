/*
 * Builds and drives the carousel of game entries held by RGMoreGameManger. On each ShowMoreGames
 * call it creates one item per entry under the scroll parent, but only while that parent is still
 * empty. It also adds one dot toggle per entry when there are two or more, then scrolls to the
 * requested index. The snap component reports the centred index through OnCenterIndex, which moves
 * the dot selection and recolours the arrows, close button and dots from that entry. Arrow clicks
 * step the snap control and report the index back to the manager, while closing re-enables the
 * manager's UI camera, hides the canvas and raises OnMoreGameClose.
 */
using DG.Tweening;
using RGPlugins.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class MoreGameScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject m_MoreGameCanvas = null;

    [SerializeField]
    private Button m_btnClose = null;
    [SerializeField]
    private Button m_btnLeft = null;
    [SerializeField]
    private Button m_btnRight = null;

    [SerializeField]
    private GameObject m_objMoreGaMePrefab = null;
    [SerializeField]
    private GameObject m_ToggleObj = null;

    [SerializeField]
    private Transform m_ScrollViewParent = null;
    [SerializeField]
    private Transform m_dotTrasform = null;
    [SerializeField]
    private Transform m_ScrollView = null;

    [SerializeField]
    private SnapControll m_snapCont = null;

    public ScrollControler m_ScrollController;

    private GameInfoSo m_MoreGameInfo;
    private int m_preToggleIndex;
    private System.Collections.Generic.List<Toggle> m_toggleList = new System.Collections.Generic.List<Toggle>();
    /// <summary>
    /// Stays true until the first ShowMoreGames, so only the first snap is delayed by 0.1 s; later
    /// snaps run at once.
    /// </summary>
    private bool bSnapFirstTime = true;
    // Start is called before the first frame update
    void Start()
    {
        m_btnClose.onClick.AddListener(() => { OnCloseBtnClick(); });
        m_btnLeft.onClick.AddListener(() => { ScrollToNext(true); });
        m_btnRight.onClick.AddListener(() => { ScrollToNext(false); });
    }

    void OnEnable()
    {
        // The handler is added while the screen is enabled and removed in OnDisable, so enable
        // cycles never stack duplicate subscriptions.
        m_snapCont.OnCenterIndex += OnCenterIndex;
    }

    void OnDisable()
    {
        m_snapCont.OnCenterIndex -= OnCenterIndex;
    }

    public void ShowMoreGames(int index)
    {
        // Init runs first, so the entry items are already children of the scroll parent by the
        // time Setup is called.
        Init();
        m_ScrollController.Setup();
        m_ScrollController.CurrentSelectedIndex = index;
        if (bSnapFirstTime)
        {
            // Invoke finds the method by its name string, so renaming Snap would silently stop the
            // delayed scroll.
            Invoke("Snap", 0.1f);
            bSnapFirstTime = false;           
        }
        else
        {
            Snap();
        }
    }

    void Snap()
    {
        m_ScrollController.scrollToIndex(m_ScrollController.CurrentSelectedIndex);
    } 
    public void Init()
    {
        m_MoreGameInfo = RGMoreGameManger.Instance.m_MoreGameInfo;
        if (m_MoreGameInfo != null)
        {
            // Items are built only while the scroll parent has no children, so later calls reuse
            // the first build even if the entry list has changed.
            if (m_MoreGameInfo.GameInfoList != null && m_MoreGameInfo.GameInfoList.Count > 0 && m_ScrollViewParent.childCount == 0)
            {
                for (int i = 0; i < m_MoreGameInfo.GameInfoList.Count; i++)
                {
                    GameObject UIItem = Instantiate(m_objMoreGaMePrefab);
                    UIItem.GetComponent<MoreGameUIItem>().Init(m_MoreGameInfo.GameInfoList[i]);
                    // Assigning transform.parent keeps the world transform, so the local scale is
                    // reset to one afterwards.
                    UIItem.transform.parent = m_ScrollViewParent;
                    UIItem.transform.localScale = Vector3.one;
                }

                // A single entry gets no dots; three entries give three dot toggles, and the first
                // one is switched on below.
                if (m_MoreGameInfo.GameInfoList.Count > 1)
                {
                    for (int i = 0; i < m_MoreGameInfo.GameInfoList.Count; i++)
                    {
                        SetDot();
                    }
                }

                if (m_toggleList.Count > 0)
                {
                    m_toggleList[0].isOn = true;
                  
                }
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("More games m_MoreGameInfo is empty");
                }                         
            }
        }

        // This check runs even when the items were already built, and it hides both arrows
        // whenever exactly one entry exists.
        if(m_MoreGameInfo != null && m_MoreGameInfo.GameInfoList != null && m_MoreGameInfo.GameInfoList.Count == 1)
        {
            m_btnLeft.gameObject.SetActive(false);
            m_btnRight.gameObject.SetActive(false);
        }
    }

     /// <summary>
     /// Each copy is parented with worldPositionStays false so it takes the dot container's layout.
     /// Only copies carrying a Toggle are tracked, and OnCenterIndex indexes them by entry
     /// position.
     /// </summary>
     void SetDot()
    {        
        GameObject dotToggleObj = Instantiate(m_ToggleObj);
        dotToggleObj.SetActive(true);
        dotToggleObj.transform.SetParent(m_dotTrasform, false);
        Toggle dotToggle = dotToggleObj.GetComponent<Toggle>();
        
        if (dotToggle != null)
        {
            dotToggle.isOn = false;
            m_toggleList.Add(dotToggle);
        }
    }

    /// <summary>
    /// Switches on the centred dot, switches off the previously centred one, and remembers the new
    /// index. m_preToggleIndex starts at 0, matching the dot Init switches on, and the recolouring
    /// runs even when there are no dots.
    /// </summary>
    void OnCenterIndex(int index)
    {
        if (m_toggleList.Count > 0)
        {
            m_toggleList[index].isOn = true;


            if (m_preToggleIndex != index)
            {
                m_toggleList[m_preToggleIndex].isOn = false;
            }

            m_preToggleIndex = index;
        }

        ChangeArrowAndDotColor(index);
    }

    /// <summary>
    /// Steps only after the previous snap has finished, but the manager is told the current index
    /// on every click.
    /// </summary>
    void ScrollToNext(bool bLeftMove)
    {

        if (m_snapCont.bIsSnapOver)
        {
            m_snapCont.ScrollToNext(bLeftMove);
        }

        RGMoreGameManger.Instance.SetMoreGameShown(m_snapCont.CurrentSelectedIndex);
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Restores the UI camera that RGMoreGameManger hides when it opens this screen.
    /// </summary>
    public void OnCloseBtnClick()
    {
        if(RGMoreGameManger.Instance.m_ObjUICamera != null)
        {
            RGMoreGameManger.Instance.m_ObjUICamera.gameObject.SetActive(true);
        }
        m_MoreGameCanvas.SetActive(false);
        if (RGMoreGameManger.OnMoreGameClose != null)
        {
            RGMoreGameManger.OnMoreGameClose();
        }
    }

    void SetButtonColor(Button bt, Color new_color)
    {
       
        bt.targetGraphic.color = new_color;
    }
    /// <summary>
    /// Both arrows share ArrowColor. Each dot's checkmark graphic takes DotSelectedColor and its
    /// background takes DotUnSelectedColor, so the toggle's on state decides which colour shows.
    /// </summary>
    void ChangeArrowAndDotColor(int index)
    {
        StructGameInfo structGameInfo =  m_MoreGameInfo.GameInfoList[index];
        SetButtonColor(m_btnLeft, structGameInfo.ArrowColor);
        SetButtonColor(m_btnRight, structGameInfo.ArrowColor);
        SetButtonColor(m_btnClose, structGameInfo.CloseBtnColor);
        for (int i = 0; i < m_toggleList.Count; i++)
        { 
            Toggle toggle = m_toggleList[i];
            toggle.graphic.color = structGameInfo.DotSelectedColor;
            toggle.targetGraphic.color = structGameInfo.DotUnSelectedColor;
        }
    }

}
