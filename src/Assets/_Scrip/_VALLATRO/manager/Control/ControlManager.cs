/*
 * Serves as the hub that holds references to the other managers, and runs the rewarded-ad request
 * flow. Awake caps the frame rate. Start can jump to the "UserLogin" scene and, on Amazon only,
 * initialises the Amazon helper. StartAd and StartAdFirst set the shared flags m_IfStartAd and
 * m_IfAdFirst, reset the timer m_AdTimeGo, then ask PhoneHelper whether an ad can be shown. The
 * answer goes straight into OnSPBrandEngageResponseReceived, which sends
 * EM_GAMEEVENT.MoneyNotEnoughAd with a numeric code chosen by those flags. On Amazon, Update sends
 * a failure code if the request flag stays set longer than m_AdTime seconds.
 */
using UnityEngine;


/*
 * 系统控制管理类
 */
public class ControlManager : MonoBehaviour {
#region 管理
    //事件管理
    public EventManager m_EventMgr;
    //数据库管理
    public DBManager m_DBMgr;
    //资源管理
    public AtlasManager m_AtlasMgr;
    //弹窗管理
    public AlertManager m_AlertMgr;
    //声音管理
    public GameSoundManager m_SoundMgr;
    //设备管理
    public PhoneHelper m_PhoneHelper;
    //Web网络管理
    public NetManager.WebHelper m_WebHelper;
    //Facebook管理
    public FBHelper m_FbHelper;
    //资源加载管理
    public ResHelper m_ResHelper;
    //Google排行榜成就管理
    public GoogleServerHelper m_GoogleServerHelper;
    //Amazon管理
    public AmazonHelper m_AmazonHelper;
#endregion
    
#region 平台
    //平台
    [System.NonSerialized, HideInInspector]
    public EM_PlatformType PlatformType = EM_PlatformType.Google;
#endregion
    

#region 广告配置参数
    //广告参数
    private float m_AdTime = 15f;
    //广告试玩接口
    private SponsorPay.SponsorPayPlugin sponsorPayPlugin;
    //尝试播放广告
    private bool m_IfStartAd = false;
    /// <summary>
    /// Seconds since the current ad request began; Update adds Time.deltaTime and compares the
    /// total with m_AdTime.
    /// </summary>
    private float m_AdTimeGo = 0f;

    /// <summary>
    /// When ticked, Start loads the "UserLogin" scene before doing the platform setup.
    /// </summary>
    public bool IfChange;
#endregion

    //是否是加载广告返回
    private bool m_IfAdFirst = false;

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // Set in Awake so the 60 fps cap is in place before any Update runs.
        Application.targetFrameRate = 60;
    }

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () 
    {
        if (IfChange)
        {
            Application.LoadLevel("UserLogin");
        }

        // Of the platform cases, only Amazon needs setup here; the others fall through with no
        // action.
        switch (PlatformType)
        {
            case EM_PlatformType.Google:
                break;
            case EM_PlatformType.Amazon:
                m_AmazonHelper.F_InitAGS();
                break;
            case EM_PlatformType.Apple:
                break;
            default:
                break;
        }
    }
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () 
    {
        switch (PlatformType)
        {
            case EM_PlatformType.Google:
                break;
            case EM_PlatformType.Amazon:
                // The timeout only advances on Amazon, and only while a request is flagged as
                // pending.
                if (m_IfStartAd)
                {
                    m_AdTimeGo += Time.deltaTime;
                    // At 60 fps (deltaTime about 0.0167 s), the total passes 15 after roughly 900
                    // frames; the flag and timer are then cleared, so the failure event is sent
                    // only once.
                    if (m_AdTimeGo > m_AdTime)
                    {
                        //请求广告失败
                        m_IfStartAd = false;
                        m_AdTimeGo = 0f;
                        Debug.LogError("请求播放视频失败：");
                        // Which code goes out depends on how the request began: 7 if it came from
                        // StartAdFirst, 2 if it came from StartAd.
                        if (m_IfAdFirst)
                        {
                            //请求广告失败
                            m_IfAdFirst = false;
                            m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, 7);
                        }
                        else
                        {
                            //请求广告失败
                            m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, 2);
                        }
                    }
                }
                break;
            case EM_PlatformType.Apple:
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// 是否弹窗
    /// </summary>
    /// <param name="IfNotEnough"></param>
    public void RequestBrandEngageOffers(bool IfNotEnough)
    {
        //是否可以下载广告
        if (m_PhoneHelper.CheckAd(IfNotEnough))
        {
            // CheckAd answers at once, and the result goes straight to the response handler, so
            // the handler's flags are settled before this method returns.
            OnSPBrandEngageResponseReceived(true);
        }
        else
        {
            OnSPBrandEngageResponseReceived(false);
        }
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    public void StartBrandEngage()
    {
        m_PhoneHelper.StartADPlay();
    }

    /// <summary>
    /// 开始和试玩
    /// </summary>
    public void StartAd()
    {
        // Clearing m_IfAdFirst routes the response to the branch that sends code 1 and starts
        // playback; resetting the timer stops an earlier request's time from carrying over.
        m_IfAdFirst = false;
        m_IfStartAd = true;
        m_AdTimeGo = 0f;
        RequestBrandEngageOffers(false);
    }

    /// <summary>
    /// 开始和试玩
    /// </summary>
    public void StartAdFirst(bool IfNotEnough)
    {
        // Setting m_IfAdFirst routes the response to code 6 (available) or code 7 (timeout), and
        // does not start playback.
        m_IfAdFirst = true;
        m_IfStartAd = true;
        m_AdTimeGo = 0f;
        RequestBrandEngageOffers(IfNotEnough);
    }

    
    //是打SDK出错
    private void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.LogError("登录fyber失败："+message);
    }
    /// <summary>
    /// 获取试玩结果
    /// </summary>
    /// <param name="offersAvailable"></param>
    private void OnSPBrandEngageResponseReceived(bool offersAvailable)
    {
        if (offersAvailable)
        {
            // If no request is flagged, an available offer sends nothing.
            if (m_IfStartAd)
            {
                if (m_IfAdFirst)
                {
                    // Both flags and the timer are cleared, so Update's timeout cannot fire later
                    // for this request.
                    m_IfAdFirst = false;
                    m_IfStartAd = false;
                    m_AdTimeGo = 0f;
                    Debug.LogError("请求播放视频正确：啦啦啦啦啦啦啦啦啦");
                    //请求广告正确
                    m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, 6);
                }
                else
                {
                    // m_IfAdFirst is already false on this branch, so only the request flag and
                    // the timer need clearing before playback starts.
                    m_IfStartAd = false;
                    m_AdTimeGo = 0f;
                    Debug.LogError("请求播放视频正确：");
                    //请求广告正确
                    m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, 1);
                    StartBrandEngage();
                }
            }
        }
        else
        {
            // Code 7 is sent whether or not the request came from StartAdFirst; m_IfAdFirst and
            // m_AdTimeGo are left as they are until the next Start call resets them.
            m_IfStartAd = false;
            //请求广告失败
            m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, 7);
        }
    }

    //请求错误
    public void OnSPBrandEngageErrorReceived(string message)
    {
        // Clearing the flag and the timer stops Update from also sending a timeout code for the
        // same request.
        m_IfStartAd = false;
        m_AdTimeGo = 0f;
        Debug.LogError("请求播放视频错误："+message);
        //请求广告错误
        m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, 4);
    }

    /// <summary>
    /// 广告播放结束或者广告播放没出来
    /// </summary>
    public void OnMBEResultReceived(string message)
    {
        // The comparison is an exact string match; any other message, null included, sends code
        // 40.
        if (message == "CLOSE_FINISHED")
        {
             //正确播完广告
            m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, 3);
        }
        else
        { 
            //播放完毕或者广告播放没出来
            m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, 40);
        }
    }
    
}
