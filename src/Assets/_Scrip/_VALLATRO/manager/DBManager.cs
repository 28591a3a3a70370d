/*
 * Persistent manager, kept across scenes by DontDestroyOnLoad, that builds the config and game
 * data objects in Awake. It also records the screen size, keeps a key/value table of global
 * strings, and drives scene changes behind a loading screen. F_ChangeScence stores the target and
 * display flags. It then goes straight to OnChangeAnimPlayEnd for notice changes, or asks AlertMgr
 * to play the transition animation otherwise. OnChangeAnimPlayEnd either prepares the slot data
 * for a package (LoadResFinsh_CallBack) or starts StartLoading directly, which loads the scene
 * asynchronously with activation held back. Each Update moves the shown percentage one step toward
 * the load's progress. Past 100, SetLoadingPercentage releases activation and hides the loading
 * screen either at once or after a short delay. V_IfChangeing blocks a new change until that hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据库管理
/// </summary>
public class DBManager : ViewBase
{
    #region GameObj
    //图标Pre
    public GameObject MissionIconPre;
    /// <summary>
    /// Icon component created for the loading screen; HideLoading and the hidden path of
    /// SetLoadingPercentage destroy its object and set this back to null.
    /// </summary>
    private Img_MissionIcon_pre MissionIconScp;

    //加载提示
    public GameObject LoadingTip;
    //加载notice文本
    public GameObject LoadingObjLab;


    //Unity资源管理相关
    //图集预设预设
    public UIAtlas[] PrefabIconAtlas;

    //加载进度
    public UISlider prog_Load;
    /// <summary>
    /// Shown once a visible load passes 100 percent, and hidden again when the 0.7 s delayed hide
    /// ends.
    /// </summary>
    public GameObject prog_LoadBG;
    //切换场景父对象
    public GameObject LoadingObjFather;
    //切换场景
    public GameObject LoadingObj;
    //切换进度值
    public UILabel LoadingValue;
    //加载图标
    public UISprite MissionIcon;
    #endregion

    //屏幕宽度
    private int m_ScreenWidth;
    //屏幕高度
    private int m_ScreenHeight;
    //准备前往的场景
    private string m_wantScence = string.Empty;
    //是提示
    private bool m_IfNotice = false;
    //全局存值
    private Dictionary<EM_GlobalKey, string> m_GlobalKey = new Dictionary<EM_GlobalKey, string>();



    /// <summary>
    /// 数据库饮用
    /// </summary>
    #region 各种数据库引用
    public LevelDB m_LvDB;
    public MissionDB m_MissionDB;
    public SlotsMachineDB m_slotsDB;
    public RedoubleDB m_RedoubleDB;
    public SettingDB m_SettingDB;
    public RaceDB m_RaceDB;
    public ShopDB m_ShopDB;
    public FriendGiftDB m_FriendGiftDB;
    public VIPDB m_VipDB;
    public BagDB m_BagDB;


    //静态配置管理
    public StringInfoConfig m_StringConfig;
    public RewardInfoConfig m_RewardConfig;
    public RuleInfoConfig m_RuleConfig;
    #endregion

    /// <summary>
    /// 切换场景传递
    /// </summary>
    #region 切换场景传递参数
    //加载图标
    public bool IfIcon = false;
    //切换场景中
    public bool V_IfChangeing = false;
    /// <summary>
    /// true：不显示
    /// false：显示
    /// </summary>
    public bool V_IfHide = true;
    //只需要加载图标
    public bool V_IfOnlyIcon;
    #endregion

    /// <summary>
    /// 游戏资源加载
    /// </summary>
    #region Res相关
    //读取资源的名称
    public string PackName = string.Empty;

    //读取资源的名称
    public string PackNameRes = string.Empty;

    //绝对路径，xml和package的根路径
    public string PackPath = string.Empty;
    /// <summary>
    /// Set by StartLoading; Update only moves the progress bar while this is non-null and the
    /// loading object is active.
    /// </summary>
    private AsyncOperation op;

    /// <summary>
    /// 数据库是否需要拉去
    /// </summary>
    #region 数据库拉取
    private bool m_IfNeedGetInfo = false;
    /// <summary>
    /// Counts up while m_IfNeedGetInfo is set; each time it exceeds m_NeedGetInfoTime (120 s) it
    /// resets to 0 and requests GetPostInfo.
    /// </summary>
    private float m_NeedGetInfoGo;
    private float m_NeedGetInfoTime = 120f;

    /// <summary>
    /// One-shot flag; Update clears it and calls GetPostInfo in the same frame it is raised.
    /// </summary>
    private bool m_IsNeedGetInfo;
    #endregion

    /// <summary>
    /// loading特殊延迟隐藏
    /// </summary>
    #region Loading特殊隐藏
    private bool m_IfHideDelay = false;
    /// <summary>
    /// Time since the delayed hide began; the hide fires once this reaches 0.7 s.
    /// </summary>
    private float m_HideDelayGo;
    private float m_HideDelayTime = 0.7f;
    #endregion

    /// <summary>
    /// Copied from F_ChangeScence; the package path in OnChangeAnimPlayEnd needs this as well as
    /// non-empty PackName and PackPath.
    /// </summary>
    private bool m_IfGame = false;
    /// <summary>
    /// While set, SetLoadingPercentage stops the bar at 91 percent (see there).
    /// </summary>
    private bool m_IfWaitRes = false;
    #endregion
    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        //加入常驻组
        GameObject.DontDestroyOnLoad(this.gameObject);
        //构建数据库
        CreatConfigDB();
        // The configs are created before the game data objects, and safeUseDB runs only after both
        // exist.
        CreatGameDB();
        safeUseDB();
        //取得屏幕宽高
        m_ScreenWidth = Screen.width;
        // Read once in Awake, so V_ScreenW and V_ScreenH do not follow later resolution changes.
        m_ScreenHeight = Screen.height;
    }

    /// <summary>
    /// Shown percentage as a float, moved one step per call of SetLoadingPercentage; going past 100
    /// ends the load.
    /// </summary>
    private float progress = 0;
    // Update is called once per frame
    void Update()
    {
        //真实loading进度条
        if (LoadingObj.activeSelf && op != null && m_IfHideDelay==false)
        {
            // The bar trails the real load: with op.progress 0.45 and progress 30, 0.30 < 0.45, so
            // it advances by 1 this frame.
            if(progress/100f < op.progress)
            {
                SetLoadingPercentage();
            }
            else
            {
                // Unity holds a load at 0.9 while activation is off, so from about 90 the bar
                // keeps stepping through this branch until it passes 100.
                if(op.progress == 0.9f)
                {
                    SetLoadingPercentage();
                }
                else
                {
                    // Otherwise the bar only keeps moving once the operation reports done.
                    if(op.isDone == true)
                    {
                        SetLoadingPercentage();
                    }
                }
            }
        }

        //特殊隐藏
        if (m_IfHideDelay)
        {
            // Runs instead of the bar logic above, which is skipped while m_IfHideDelay is set.
            m_HideDelayGo += Time.deltaTime;
            if (m_HideDelayGo >= m_HideDelayTime)
            {
                // Level 1 logs with the "Tutorial" label and higher levels with "Tutorial_Old"; a
                // level of 0 or below logs nothing.
                if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
                    {
                        //添加日志
                        m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_E_N", "TutorialStep", "Tutorial", 1);
                        // Clearing V_TestSttepRes makes this E step log only once, and also stops
                        // the later A to D step logs.
                        m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes = false;
                    }
                }
                else if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1)
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
                    {
                        //添加日志
                        m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_E_N", "TutorialStep", "Tutorial_Old", 1);
                        m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes = false;
                    }
                }



                m_IfHideDelay = false;
                m_HideDelayGo = 0f;

                //不显示进度条BG
                prog_LoadBG.SetActive(false);
                // HideLoading also releases the icon and clears V_IfChangeing, so a new scene
                // change can start.
                HideLoading();
            }
        }

        //获取数据库
        if (m_IfNeedGetInfo)
        {
            m_NeedGetInfoGo += Time.deltaTime;
            // The check is strictly greater than, so the request fires on the first frame after
            // 120 s has passed.
            if (m_NeedGetInfoGo > m_NeedGetInfoTime)
            {
                m_NeedGetInfoGo = 0f;
                m_IsNeedGetInfo = true;
            }
        }

        if (m_IsNeedGetInfo)
        {
            m_IsNeedGetInfo = false;
            GetPostInfo();
        }
    }

    /// <summary>
    /// This object survives scene loads, so the launch event is sent once per object's lifetime,
    /// not once per scene.
    /// </summary>
    private void Start()
    {
        //gameLaunch统计
        m_ControlMgr.m_PhoneHelper.GetEventTrack("launch", "launch", "launch", 1);
    }

    /// <summary>
    /// Each data object is built and then given F_InitData before the next one is built.
    /// </summary>
    private void CreatGameDB()
    {
        //等级数据库
        m_LvDB = new LevelDB();
        m_LvDB.F_InitData();
        //任务数据库
        m_MissionDB = new MissionDB();
        m_MissionDB.F_InitData();
        //槽机数据库
        m_slotsDB = new SlotsMachineDB();
        m_slotsDB.F_InitData();
        //加倍盘数据库
        m_RedoubleDB = new RedoubleDB();
        m_RedoubleDB.F_InitData();
        //设置数据库
        m_SettingDB = new SettingDB();
        m_SettingDB.F_InitData();
        //小游戏数据
        m_RaceDB = new RaceDB();
        m_RaceDB.F_InitData();
        //商店数据库
        m_ShopDB = new ShopDB();
        m_ShopDB.F_InitData();
        //好友赠送数据库
        m_FriendGiftDB = new FriendGiftDB();
        m_FriendGiftDB.F_InitData();
        //vip数据库
        m_VipDB = new VIPDB();
        m_VipDB.F_InitData();
        //背包数据库
        m_BagDB = new BagDB();
        m_BagDB.F_InitData();
    }

    //读取各种config
    private void CreatConfigDB()
    {
        m_StringConfig = new StringInfoConfig();
        m_StringConfig.F_LoadConfig();

        m_RewardConfig = new RewardInfoConfig();

        m_RuleConfig = new RuleInfoConfig();
        m_RuleConfig.F_LoadConfig();
    }

    /// <summary>
    /// Looks up a string in the config loaded in CreatConfigDB.
    /// </summary>
    public string F_GetStrById(int strId)
    {
        return m_StringConfig.F_GetStrById(strId);
    }



    //获取字符串行数
    public int F_GetStrRowNum(int fontNumInLine, string str)
    {
        //行数
        int nRowNum = 1;
        //每行字符数
        int nNumInRow = 0;
        //每行英文字母的行数
        int FontNumLine = fontNumInLine * 2;
        //将字符串中{换行}转为符号‘\n’
        string strRes = str.Replace("\\n", "\n");

        // Estimates how many lines a string needs. Each row holds fontNumInLine*2 width units;
        // characters 0 to 255 cost 1 unit and all others cost 2, and a literal backslash-n or a
        // real newline starts a new row. Example with fontNumInLine 2 (4 units): "ab中c" gives a=1,
        // b=2, 中 makes 4 (fits exactly), then c would make 5, so it wraps to row 2. The result is
        // 2. An empty string returns 1.
        for (int i = 0, len = strRes.Length; i < len; i++)
        {
            char strTemp = strRes[i];//获取字符
            //当字符为‘\n’时，说明此字符串需要换行
            if (strTemp == '\n')
            {
                //每行字符数初始化
                nNumInRow = 0;
                //总行数自增
                nRowNum++;
            }
            else
            {
                // Skips colour tags so they take up no width: "[-]" jumps 2 places and an
                // 8-character tag such as "[ff0000]" jumps 7; the loop's own i++ then steps past
                // the closing bracket.
                if (strTemp == '[' && (i + 2 < len))
                {
                    if (strRes[i + 1] == '-' && strRes[i + 2] == ']')
                    {
                        i += 2;
                        continue;
                    }
                    else
                    {
                        if (i + 7 < len && strRes[i+7] == ']')
                        {
                            i += 7;
                            continue;
                        }
                    }
                }

                //当字符为英文字母，一行字符数自增
                if (strTemp >= '\0' && strTemp <= (char)255)
                {
                    // A narrow character that does not fit starts a new row and counts as that
                    // row's first unit.
                    if (nNumInRow + 1 > FontNumLine)
                    {
                        nNumInRow = 1;
                        nRowNum++;
                    }
                    else
                    {
                        nNumInRow++;
                    }
                }
                //当字符为中文字母，一行字符数自增2
                else
                {
                    // A wide character that does not fit moves whole to a new row, which then
                    // holds 2 units.
                    if (nNumInRow + 2 > FontNumLine)
                    {
                        nNumInRow = 2;
                        nRowNum++;
                    }
                    else
                    {
                        nNumInRow += 2;
                    }
                }
            }

        }
        return nRowNum;
    }

    /// <summary>
    /// Writable per-app folder that Unity provides.
    /// </summary>
    public string V_ResPath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    public string V_StreamPath
    {
        get
        {
            return Application.streamingAssetsPath;
        }
    }

    /// <summary>
    /// Scene name stored by the latest accepted F_ChangeScence call.
    /// </summary>
    public string V_GetWantScenceName
    {
        get
        {
            return m_wantScence;
        }
    }

    public int V_ScreenW
    {
        get
        {
            return m_ScreenWidth;
        }
    }

    public int V_ScreenH
    {
        get
        {
            return m_ScreenHeight;
        }
    }

    /// <summary>
    /// 切换场景
    /// </summary>
    /// <param name="scenceName">目标场景名称</param>
    /// <param name="IfNotice">是否是面板上的提示弹出弹入场景</param>
    /// <param name="IfHide">是否不显示切换进度</param>
    /// <param name="IfOnlyIcon">是否只加载图标</param>
    /// <param name="IfGame">是否是转场景到游戏界面</param>
    public void F_ChangeScence(string scenceName, bool IfNotice = false,bool IfHide = true, bool IfOnlyIcon = false, bool IfGame = false)
    {
        // A call made during a change is ignored, not queued.
        if (V_IfChangeing)
        {
            return;
        }

        // When the call is the redirect to "test", IfIcon keeps the value set by the outer call.
        if (scenceName != "test")
        {
            IfIcon = IfOnlyIcon;
        }

        m_IfGame = IfGame;

        //如果是图标加载，或需要隐藏图标则需要有关卡名称
        if(IfHide==false && scenceName=="Game" && IfGame==false)
        {
            // A visible load of "Game" without IfGame is sent to "test" with the default arguments
            // (hidden, no icon, no game), and the original request is dropped.
            F_ChangeScence("test");
            return;
        }
        V_IfChangeing = true;

        m_IfNotice = IfNotice;
        V_IfHide = IfHide;
        V_IfOnlyIcon = IfOnlyIcon;

        m_wantScence = scenceName;
        // Notice changes skip the transition animation and move straight to the loading step.
        if (m_IfNotice)
        {
            OnChangeAnimPlayEnd();
        }
        else
        {
            // This object is passed along with the request to play the transition animation.
            m_ControlMgr.m_AlertMgr.F_PlayChangeAnim(true, this.gameObject);
        }
    }

    //当场景切换时去掉提示标志
    public void F_ChangeScenceEnd()
    {
        // Clearing this lets SetLoadingPercentage activate a scene whose load has already gone
        // past 100 percent.
        m_IfNotice = false;
    }
    
    //进入动画播放完毕时执行
    private void OnChangeAnimPlayEnd()
    {
        // On the package path (PackName, PackPath and m_IfGame all set), the method shows the
        // optional icon, logs step A, and hands straight to LoadResFinsh_CallBack. Otherwise it
        // starts the scene load at once and can show an icon, but only when V_IfOnlyIcon is set.
        LoadingObjLab.SetActive(false);
        //读Res
        if (this.PackName != string.Empty && this.PackPath != string.Empty && this.m_IfGame)
        {
            if (V_IfHide == false)
            {
                // Looking up the object by name stops a second tip from being created if one is
                // already there.
                if (!GameObject.Find("LoadingTip"))
                {
                    //创建loadingTip
                    GameObject objTip = GameObject.Instantiate(this.LoadingTip) as GameObject;
                    objTip.name = "LoadingTip";
                    objTip.transform.parent = this.LoadingObjFather.transform;
                    objTip.transform.localPosition = new Vector3(0f, -280f, 150f);
                    objTip.transform.localScale = Vector3.one;
                }

                //创建icon图标
                GameObject objPackIcon = GameObject.Instantiate(this.MissionIconPre) as GameObject;
                objPackIcon.name = "Img_MissionIcon";
                objPackIcon.transform.parent = this.LoadingObjFather.transform;
                objPackIcon.transform.localPosition = new Vector3(0f, 90f, -15f);
                objPackIcon.transform.localScale = Vector3.one;
                MissionIconScp = objPackIcon.GetComponent<Img_MissionIcon_pre>();
                //寻找图集
                bool bIsInAltas = false;
                // The loop does not stop at a match; it only records whether any atlas has a
                // sprite called PackNameRes.
                for (int i = 0; i < PrefabIconAtlas.Length; i++)
                {
                    //调取icon
                    if (PrefabIconAtlas[i].GetListOfSprites().Contains(this.PackNameRes))
                    {
                        bIsInAltas = true;
                    }
                }

                // An atlas sprite is used if one exists; otherwise the icon loads from the file
                // path, for example PackNameRes "x" gives "icon/x.png".
                if (bIsInAltas)
                {
                    MissionIconScp.SetPicPrefab(this.PackNameRes);
                }
                else
                {
                    string strIcon = "icon/" + this.PackNameRes + ".png";
                    MissionIconScp.SetPicFromRes(strIcon, "icon", string.Empty);
                }
            }


            if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
            { 
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
                {
                    //添加日志
                    m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_A_N", "TutorialStep", "Tutorial");
                }
            }
            else if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1)
            { 
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
                {
                    //添加日志
                    m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_A_N", "TutorialStep", "Tutorial_Old");
                }
            }


            //开始资源加载完毕后的方案
            LoadingObj.SetActive(true);
            if (V_IfHide == false)
            {
                LoadingObjFather.SetActive(true);
            }
            else
            {
                LoadingObjFather.SetActive(false);
            }
            // Set before the synchronous call below; LoadResFinsh_CallBack clears it again at its
            // end.
            m_IfWaitRes = true;



            LoadingValue.enabled = false;
            prog_Load.gameObject.SetActive(false);
            // Clearing both names sends the next change down the non-package path unless they are
            // set again; PackNameRes stays, because the callback reads it.
            this.PackName = string.Empty;
            this.PackPath = string.Empty;
            LoadResFinsh_CallBack(string.Empty);
        }
        //无reas只读图标
        else
        {
            // The bar is reset before the coroutine starts, so Update begins counting from 0.
            progress = 0;
            //使用协程以真实进度加载场景
            StartCoroutine(StartLoading());
            LoadingValue.text = "0%";
            prog_Load.sliderValue = 0f;
            LoadingObj.SetActive(true);
           
            if (V_IfHide == false)
            {
                LoadingObjFather.SetActive(true);
                //只是加载图标
                if (V_IfOnlyIcon)
                {
                    LoadingValue.enabled = false;
                    prog_Load.gameObject.SetActive(false);
                    LoadingObjLab.SetActive(true);
                    if (!GameObject.Find("LoadingTip"))
                    {
                        //创建loadingTip
                        GameObject objTip = GameObject.Instantiate(this.LoadingTip) as GameObject;
                        objTip.name = "LoadingTip";
                        objTip.transform.parent = this.LoadingObjFather.transform;
                        objTip.transform.localPosition = new Vector3(0f, -280f, 150f);
                        objTip.transform.localScale = Vector3.one;
                    }

                    //创建icon图标
                    GameObject objPackIcon = GameObject.Instantiate(this.MissionIconPre) as GameObject;
                    objPackIcon.name = "Img_MissionIcon";
                    objPackIcon.transform.parent = this.LoadingObjFather.transform;
                    objPackIcon.transform.localPosition = new Vector3(0f, 90f, -15f);
                    objPackIcon.transform.localScale = Vector3.one;
                    MissionIconScp = objPackIcon.GetComponent<Img_MissionIcon_pre>();
                    //寻找图集
                    bool bIsInAltas = false;
                    for (int i = 0; i < PrefabIconAtlas.Length; i++)
                    {
                        //调取icon
                        if (PrefabIconAtlas[i].GetListOfSprites().Contains(this.PackNameRes))
                        {
                            bIsInAltas = true;
                        }
                    }

                    if (bIsInAltas)
                    {
                        MissionIconScp.SetPicPrefab(this.PackNameRes);
                    }
                    else
                    {
                        string strIcon = "icon/" + this.PackNameRes + ".png";
                        MissionIconScp.SetPicFromRes(strIcon, "icon", string.Empty);
                    }
                
                
                }
            }
            else
            {
                LoadingObjFather.SetActive(false);
            }
            // This path has no resource step, so the bar is not held at 91.
            m_IfWaitRes = false;
        }

    }


    /// <summary>
    /// 读取静态资源协程
    /// </summary>
    /// <returns></returns>
    IEnumerator StartLoading()
    {
        // With activation off, the new scene stays in the background until SetLoadingPercentage
        // turns activation on after passing 100 percent.
        op = Application.LoadLevelAsync(m_wantScence);
        op.allowSceneActivation = false;
        yield return op;
        // Stops every coroutine on this object, not only this one.
        StopAllCoroutines();
    }

    //隐藏加载界面
    private void HideLoading()
    {
        // Resets the bar for the next change, removes any icon together with its "icon" atlas
        // resources, and clears the change guard.
        LoadingValue.text = "0%";
        prog_Load.sliderValue = 0f;
        LoadingObj.SetActive(false);
        if (MissionIconScp != null)
        {
            Destroy(MissionIconScp.gameObject);
            MissionIconScp = null;
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("icon", false);
        }
        V_IfChangeing = false;
    }



    //Loading界面增加
    private void SetLoadingPercentage()
    {
        // With m_IfWaitRes set the bar stops at 91: at 90 the check fails and it steps to 91, and
        // every later call returns early.
        if (m_IfWaitRes && progress > 90)
        {
            return;
        }
        progress++;

        // This branch first runs on the 101st step.
        if (progress > 100)
        {
            // While a notice change is pending, activation is withheld; progress still goes up by
            // 1 on each call.
            if (m_IfNotice)
            {
                return;
            }

            // A visible load shows the background and waits 0.7 s before hiding (handled in
            // Update); a hidden load closes the loading screen at once.
            if (V_IfHide == false)
            {
                if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
                    {
                        //添加日志
                        m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_D_N", "TutorialStep", "Tutorial");
                    }
                }
                else if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1)
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
                    {
                        //添加日志
                        m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_D_N", "TutorialStep", "Tutorial_Old");
                    }
                }


                prog_LoadBG.SetActive(true);
                m_HideDelayGo = 0f;
                m_IfHideDelay = true;
                // Turning activation on here lets the held scene load finish.
                op.allowSceneActivation = true;

                Debuger.Log("6_EnterGame_D1");
            }
            else
            {
                LoadingValue.text = "0%";
                prog_Load.sliderValue = 0f;
                LoadingObj.SetActive(false);
                if (MissionIconScp != null)
                {
                    Destroy(MissionIconScp.gameObject);
                    MissionIconScp = null;
                }
                V_IfChangeing = false;

                // Unlike HideLoading, this path destroys the icon but does not release the "icon"
                // atlas resources.
                op.allowSceneActivation = true;
            }
        }
        else
        {
            
            if (V_IfHide == false)
            {
                // The "n0" format rounds to a whole number, so 45 shows as "45%" and the slider
                // reads 0.45.
                LoadingValue.text = progress.ToString("n0") + "%";
                prog_Load.sliderValue = progress / 100f;
            }
            else
            {
                LoadingValue.text = progress.ToString("n0") + "%";
                prog_Load.sliderValue = progress / 100f;
            }
        }
    }

    //读取资源结束后，执行回调函数
    private void LoadResFinsh_CallBack(string xml)
    {
        // Runs inside OnChangeAnimPlayEnd on the package path; it logs step B, loads the slot data
        // for the PackNameRes chapter, starts the scene load and logs step C.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
            {
                //添加日志
                m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_B_N", "TutorialStep", "Tutorial");
            }
        }
        else if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
            {
                //添加日志
                m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_B_N", "TutorialStep", "Tutorial_Old");
            }
        }


        //这里直接初始化槽机数据库
        m_ControlMgr.m_DBMgr.m_slotsDB.F_InitSlots(m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(this.PackNameRes));

        // The bar and its label were hidden on the package path; they are shown again here from 0
        // before the load begins.
        progress = 0f;
        LoadingValue.enabled = true;
        prog_Load.gameObject.SetActive(true);
        LoadingValue.text = "0%";
        prog_Load.sliderValue = 0f;
        //使用协程以真实进度加载场景
        StartCoroutine(StartLoading());

        //添加日志
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
            {
                //添加日志
                m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_C_N", "TutorialStep", "Tutorial");
            }
        }
        else if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
            {
                //添加日志
                m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_C_N", "TutorialStep", "Tutorial_Old");
            }
        }


        // Cleared only after the load has started, so the 91 percent cap set by the package path
        // applies only until this line.
        m_IfWaitRes = false;
    }


#region 游戏中/结束调用 或部分游戏中调用接口，此接口为游戏内部资源释放的唯一接口
    //场景加载完毕时释放图集资源
    void OnLevelWasLoaded(int level)
    {
        if (m_ControlMgr != null)
        {
            // All atlases are dropped after each scene load, before the closing animation plays.
            m_ControlMgr.m_AtlasMgr.F_RemoveAllAtlas();
        }

        m_ControlMgr.m_AlertMgr.F_PlayChangeAnim(false, this.gameObject);
    }

#endregion

    /// <summary>
    /// 全局存值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void F_SetGlobalVal(EM_GlobalKey key, string value)
    { 
        // Adding a placeholder and then assigning it works out to insert-or-replace; the "-1" is
        // always overwritten at once.
        if(!m_GlobalKey.ContainsKey(key))
        {
            m_GlobalKey.Add(key, "-1");
        }
        m_GlobalKey[key] = value;
    }

    /// <summary>
    /// 全局取值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string F_GetGlobalVal(EM_GlobalKey key, string DefRetVal = "-1")
    {
        // A key that was never set returns DefRetVal, which is "-1" unless the caller passes
        // another value.
        if (!m_GlobalKey.ContainsKey(key))
        {
            return DefRetVal;
        }
        return m_GlobalKey[key];
    }


    /// <summary>
    /// Called from Update once the timed flag m_IsNeedGetInfo is raised.
    /// </summary>
    private void GetPostInfo()
    {
        //设置信息
        m_SettingDB.F_GetPostInfo();
    }

}
