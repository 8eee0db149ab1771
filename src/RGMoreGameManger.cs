/*
 * Singleton that loads the game entries and opens the more-games screen. On Start it reads the
 * config JSON and requests news feeds. Each feed's callOfAction JSON becomes a StructGameInfo
 * carrying its banner and preview images, and OnInitilise fires once the list is built.
 * GetMoreGamePreviewImage chooses the entry to promote, either at random or from a saved rotating
 * index. Both show methods open the screen at that entry and advance the rotation, which persists
 * in PlayerPrefs together with a launch counter.
 */
using System.Collections.Generic;
using UnityEngine;
using RGPlugins.Utilities;
using System;
using RGPlugins.NewsFeedPlugin;
using RGPlugins;

public class RGMoreGameManger : MonoBehaviour
{
    public MOREGAMES_ORIENTATION m_MoreGamesOrientation = MOREGAMES_ORIENTATION.VERTICAL;
    [SerializeField]
    private GameObject m_objMoreGamesVPrefab = null;
    [SerializeField]
    private GameObject m_objMoreGamesHPrefab = null;

    [HideInInspector]
    public GameObject m_ObjMoreGames = null;
    public Camera m_ObjUICamera;
    int m_CurMoreGameIndex = 0;
    int m_MoreGameLaunchCnt = 0;

    /// <summary>
    /// Reads the saved index on first access only; later reads use the field that SetMoreGameShown
    /// updates. An index past the list end yields 0 without changing the field: a saved 5 with 3
    /// entries returns 0.
    /// </summary>
    int CurrentMoreGameIndex
    {
        get
        {
            if (!bInitMGIndexOnce)
            {
                if (PlayerPrefs.HasKey(CURRENT_MOREGAME_INDEX))
                {
                    m_CurMoreGameIndex = PlayerPrefs.GetInt(CURRENT_MOREGAME_INDEX);
                }
                else
                {
                    m_CurMoreGameIndex = 0;
                }
                bInitMGIndexOnce = true;
            }

            if (m_CurMoreGameIndex >= m_MoreGameInfo.GameInfoList.Count)
            {
                return 0;

            }

            return m_CurMoreGameIndex;
        }
    }

    /// <summary>
    /// Holds the entry chosen by the last GetMoreGamePreviewImage call, and both show methods open
    /// the screen on it. It stays 0 if no preview was requested.
    /// </summary>
    private int CurrentSelMoreGameIndex;
    /// <summary>
    /// The getter loads the saved count on its first read, and the setter writes each new value
    /// straight to PlayerPrefs.
    /// </summary>
    int LaunchCnt
    {
        get
        {
            if (!bInitMGLaucnCntOnce)
            {
                if (PlayerPrefs.HasKey(MOREGAME_LAUNCH_COUNT))
                {
                    m_MoreGameLaunchCnt = PlayerPrefs.GetInt(MOREGAME_LAUNCH_COUNT);
                }
                else
                {
                    m_MoreGameLaunchCnt = 0;
                }

                bInitMGLaucnCntOnce = true;
            }

            return m_MoreGameLaunchCnt;
        }
        set
        {
            m_MoreGameLaunchCnt = value;
            PlayerPrefs.SetInt(MOREGAME_LAUNCH_COUNT, m_MoreGameLaunchCnt);
        }
    }
    private const string CURRENT_MOREGAME_INDEX = "RG_MG_INDEX";
    private const string MOREGAME_LAUNCH_COUNT = "RG_MG_LAUCH_CNT";
    public static Action OnInitilise;
    public static Action OnMoreGameClose;
    
    bool bInitMGIndexOnce = false; 
    bool bInitMGLaucnCntOnce = false; 
    bool bOnceOnLaunch = false;

    [HideInInspector]
    public GameInfoSo m_MoreGameInfo;
    [HideInInspector]
    public RGMoreGameConfig m_MoreGameConfig;

    List<NewsFeed> m_newsFeedList;

    /// <summary>
    /// Creates a host object with this component when none exists. Awake, which runs during
    /// AddComponent, also sets _instance and marks the object to survive scene loads.
    /// </summary>
    public static RGMoreGameManger Instance
    {
        get
        {
            if(_instance == null)
            {
                GameObject RGMoreGameMangerObj = new GameObject("RGMoreGameManger");
                _instance = RGMoreGameMangerObj.AddComponent<RGMoreGameManger>();
            }

            return _instance;
        }
    }


    [HideInInspector]
    public bool bIsMoreGameInitilized
    {
        get
        {
            bool bResult = true;
            if (m_newsFeedList != null && m_newsFeedList.Count > 0)
            {
                for (int i = 0; i < m_newsFeedList.Count; ++i)
                {
                    if (!m_newsFeedList[i].IsBannerImageDownloaded() || !m_newsFeedList[i].IsPreviewImageDownloaded())
                    {
                        RGPluginsLogs.Log(this.name + ": Newsfeed images are downloading.....!");
                        return false;
                    }
                    
                        if (m_MoreGameInfo.GameInfoList[i].m_Image == null)
                        {
                             m_MoreGameInfo.GameInfoList[i].m_Image = m_newsFeedList[i].GetBannerImage();
                        }

                        if (m_MoreGameInfo.GameInfoList[i].m_Icon == null)
                        {
                             m_MoreGameInfo.GameInfoList[i].m_Icon = m_newsFeedList[i].GetPreviewImage();
                        }             
                }
            }
            else
            {
                bResult = false;
            }
            RGPluginsLogs.Log(this.name + ": Newsfeed images are downloaded.....!");
            return bResult;
        }
    }
    static RGMoreGameManger _instance = null;
    void Awake()
    {
        DontDestroyOnLoad(this);
        _instance = this;
    }

    void Start()
    {
        // The config is created before the feed request, so m_MoreGameConfig is available to
        // GetMoreGamePreviewImage and SetMoreGameShown from Start onward.
        ReadConfigFile();
       GetNewsFeeds();
    }

    public void SetGUICamera(Camera cam)
    {
        m_ObjUICamera = cam;
    }
    
    /// <summary>
    /// In sequential mode the index first jumps forward to a later previewed entry and then moves
    /// one past it. With 4 entries, current 1 and index 3, it becomes 3, then 4, wraps to 0 and is
    /// saved.
    /// </summary>
    public void SetMoreGameShown(int index)
    {
       if(m_MoreGameConfig.m_ThumbnailLogic == MOREGAMES_THUMBNAIL_LOGIC.RANDOM)
        {
            return;
        }
        //If User preview another more game skip that ad.
        if(index > m_CurMoreGameIndex)
        {
            m_CurMoreGameIndex = index;
        }

        m_CurMoreGameIndex++;
        if (m_MoreGameInfo != null && m_MoreGameInfo.GameInfoList.Count > 0)
        {
            // Past the last entry the next thumbnail wraps to the first.
            if (m_CurMoreGameIndex >= m_MoreGameInfo.GameInfoList.Count)
            {
                m_CurMoreGameIndex = 0;
            }
            PlayerPrefs.SetInt(CURRENT_MOREGAME_INDEX, m_CurMoreGameIndex);
        }
    }

    void ReadConfigFile()
    {
        string strConfigDataJsonFormat = PluginsManager.GetFileData("MoreGames/MoreGameConfig.txt");
        // Without the file the config keeps its defaults.
        m_MoreGameConfig = ScriptableObject.CreateInstance<RGMoreGameConfig>();
        if (strConfigDataJsonFormat != null)
        {
            // FromJsonOverwrite sets only the fields present in the JSON on the fresh instance.
            JsonUtility.FromJsonOverwrite(strConfigDataJsonFormat, m_MoreGameConfig);
        }
    }

    /// <summary>
    /// Reuses one screen instance, built from the prefab for the current orientation. The
    /// orientation is checked only when no screen exists yet, so a later change of orientation does
    /// not swap it. The UI camera is hidden here and restored by the screen's close button.
    /// </summary>
    public void ShowMoreGames()
    {
        if (m_ObjUICamera != null)
        {
            m_ObjUICamera.gameObject.SetActive(false);
        }

        if (m_MoreGamesOrientation == MOREGAMES_ORIENTATION.VERTICAL)
        {
            if (m_ObjMoreGames == null)
            {
                m_ObjMoreGames = Instantiate(m_objMoreGamesVPrefab);
                m_ObjMoreGames.name = m_objMoreGamesVPrefab.name;
            }
        }
        else
        {
            if (m_ObjMoreGames == null)
            {
                m_ObjMoreGames = Instantiate(m_objMoreGamesHPrefab);
                m_ObjMoreGames.name = m_objMoreGamesHPrefab.name;
            }
        }
        
        m_ObjMoreGames.SetActive(true);

        m_ObjMoreGames.GetComponentInChildren<MoreGameScreen>().ShowMoreGames(CurrentSelMoreGameIndex);
        SetMoreGameShown(CurrentSelMoreGameIndex);
    }

    /// <summary>
    /// Each session's first call adds one to the saved launch count, and later calls return at
    /// once. The screen opens when the count reaches m_MoreGameOnLaunchSessionCnt, which resets the
    /// count: a setting of 3 opens it on sessions 3, 6 and 9. A setting of 0 keeps it from opening.
    /// </summary>
    public void ShowMoreGamesOnLaunch()
    {
        if (bOnceOnLaunch)
        {
            return;
        }

        bOnceOnLaunch = true;
        LaunchCnt += 1;

        RGPluginsLogs.Log(this.name + ": LaunchCnt :" + LaunchCnt);
        RGPluginsLogs.Log(this.name + ": m_MoreGameConfig.m_MoreGameOnLaunchSessionCnt : " + m_MoreGameConfig.m_MoreGameOnLaunchSessionCnt);
        
        if (m_MoreGameConfig.m_MoreGameOnLaunchSessionCnt == 0 || LaunchCnt < m_MoreGameConfig.m_MoreGameOnLaunchSessionCnt)
        {
            return;
        }

        LaunchCnt = 0;

        if (m_ObjUICamera != null)
        {
            m_ObjUICamera.gameObject.SetActive(false);
        }

        if (m_MoreGamesOrientation == MOREGAMES_ORIENTATION.VERTICAL)
        {
            if (m_ObjMoreGames == null)
            {
                m_ObjMoreGames = Instantiate(m_objMoreGamesVPrefab);
                m_ObjMoreGames.name = m_objMoreGamesVPrefab.name;
            }
        }
        else
        {
            if (m_ObjMoreGames == null)
            {
                m_ObjMoreGames = Instantiate(m_objMoreGamesHPrefab);
                m_ObjMoreGames.name = m_objMoreGamesHPrefab.name;
            }
        }

        m_ObjMoreGames.SetActive(true);

        m_ObjMoreGames.GetComponentInChildren<MoreGameScreen>().ShowMoreGames(CurrentSelMoreGameIndex);

        SetMoreGameShown(CurrentSelMoreGameIndex);
    }
    
    /// <summary>
    /// Also stores the chosen index for the next show call, and returns null when no entries are
    /// loaded. Random mode picks from 0 up to Count minus 1, because the int Range excludes its
    /// maximum.
    /// </summary>
    public Texture2D GetMoreGamePreviewImage()
    {
        if (m_MoreGameInfo != null && m_MoreGameInfo.GameInfoList.Count > 0)
        {
            if (m_MoreGameConfig.m_ThumbnailLogic == MOREGAMES_THUMBNAIL_LOGIC.RANDOM)
            {
                CurrentSelMoreGameIndex = UnityEngine.Random.Range(0, m_MoreGameInfo.GameInfoList.Count);
                Debug.Log("States  "+ m_MoreGameConfig.m_ThumbnailLogic+"count   "+ m_MoreGameInfo.GameInfoList.Count);
            }
            else
            {
                CurrentSelMoreGameIndex = CurrentMoreGameIndex;
            }

            Debug.Log(this.name + ": CurrentSelMoreGameIndex = "+ CurrentSelMoreGameIndex);

            return m_MoreGameInfo.GameInfoList[CurrentSelMoreGameIndex].m_Icon;
        }

        return null;
    }

    void GetNewsFeeds()
    {
        NewsFeedManager.GetUpdatedNewsFeedList((list) => {
            OnNewsFeedUpdateProcessComplete(list);
        });
    }

    private void OnNewsFeedUpdateProcessComplete(List<NewsFeed> list)
    {
        m_newsFeedList = list;
        ReadNewsFeeds(list);
    }
    private void ReadNewsFeeds(List<NewsFeed> list)
    {
        // Each callback replaces the whole entry list. Images not yet downloaded stay null here
        // and are filled in later by bIsMoreGameInitilized.
        m_MoreGameInfo = ScriptableObject.CreateInstance<GameInfoSo>();
        for (int i = 0; i < list.Count; ++i)
        {
            NewsFeed feed = list[i];
            // Entries are added in feed order, so entry i always matches m_newsFeedList[i].
            StructGameInfo structGameInfo = (StructGameInfo)JsonUtility.FromJson(feed.callOfAction, typeof(StructGameInfo));

            if (feed.IsBannerImageDownloaded())
            {
                structGameInfo.m_Image = feed.GetBannerImage();
            }
            if (feed.IsPreviewImageDownloaded())
            {
                structGameInfo.m_Icon = feed.GetPreviewImage();
            }

            m_MoreGameInfo.GameInfoList.Add(structGameInfo);

            RGPluginsLogs.Log(structGameInfo.StoerURL);
            RGPluginsLogs.Log(structGameInfo.DownloadBtnColor);
            RGPluginsLogs.Log(structGameInfo.DownloadBtnTxtColor);
            RGPluginsLogs.Log(structGameInfo.ArrowColor);
            RGPluginsLogs.Log(structGameInfo.DotSelectedColor);
            RGPluginsLogs.Log(structGameInfo.DotUnSelectedColor);
            RGPluginsLogs.Log(this.name + ": -------------------------------------");
        }

        // Listeners learn that the entry list exists, though some images may still be downloading.
        if (OnInitilise != null)
        {
            OnInitilise();
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Clearing every saved preference with the space key is for testing in the editor only.
        if (Application.isEditor && Input.GetKey(KeyCode.Space))
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
