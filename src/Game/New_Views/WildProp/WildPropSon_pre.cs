/*
 * A flying, animated wild icon created by WildPropMain_pre. Init is called right after the icon is
 * instantiated, so it runs before Start. It loads the WildAnim atlas, sets up the frame animation
 * at speed 7, picks a random ease and a 3 to 4 second duration, and flies the icon on a curved
 * path through a random midpoint to Pos. Start begins the looped frame animation with
 * PlayAnimLastFrame as its callback, and Update advances it each frame. After two passes of 15
 * callbacks the animation stops and the parent gets EndWildProp.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
public class WildPropSon_pre : ViewBase
{
    public UISprite SpecAnimImg;
    public UIAtlas m_speedUpAtlas;
    public UIAtlas m_speedUpAtlas256;

    private bool m_PlayAnim = false;
    private int m_AnimCount = 0;

    private int m_AnimGo = 0;

    private GameObject m_Father;

    private Vector3 m_end;
    private Vector3 m_next;
    public int[] IndexList;
    private float m_time;
    private EaseType m_ease;

    private AnimHandle m_SpeedUpAnim = new AnimHandle();
    private int m_AnimMaxCount = 15;    //进行切换帧图片次数
    private int m_AnimAll = 2;  //切换次数 2次

    public void Init(Vector3 Pos, int IconIndex, GameObject father)//传入向左向右 方向和index
    {
        safeUseDB();
        // An empty V_New256 selects m_speedUpAtlas; any other value selects the 256 variant.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
        {
            SpecAnimImg.atlas = InitWildAnimRes("WildAnim", m_speedUpAtlas);
        }
        else
        {
            SpecAnimImg.atlas = InitWildAnimRes("WildAnim", m_speedUpAtlas256);
        }
        SpecAnimImg.spriteName = "01";
        m_SpeedUpAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
        m_SpeedUpAnim.F_SetPlayAnimObj(SpecAnimImg);
        m_SpeedUpAnim.AnimPlaySpeed = 7;

        this.m_Father = father;
        // IndexList must be non-empty; the int overload excludes the maximum, so every entry can
        // be picked.
        m_ease = (EaseType)IndexList[Random.Range(0, IndexList.Length)];
        m_time = Random.Range(3f, 4f);

        float randomH = Random.Range(-400f, 400f);
        float randomV = Random.Range(-150f, 250f);
        this.m_next.x = randomH;
        this.m_next.y = randomV;
        this.m_end = Pos;
        FlyWild();
    }
    void Start()
    {
        this.m_PlayAnim = true;
        SpecAnimImg.enabled = true;

        if (!m_SpeedUpAnim.IsPlayingAnim)
        {
            m_AnimCount = 0;
            m_SpeedUpAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_PlayAnim)
        {
            m_SpeedUpAnim.F_Update();
        }
    }
    void DestroyEnd()//销毁自身
    {
    }
    void FlyWild()
    {
        Vector3[] movetToPath = new Vector3[3];
        movetToPath[0] = transform.localPosition;
        movetToPath[1] = this.m_next;
        movetToPath[2] = this.m_end;
        HOTween.To(transform, m_time, new TweenParms().Prop("localPosition", new PlugVector3Path(movetToPath, PathType.Curved)).Ease(this.m_ease).OnStepComplete(DestroyEnd));//定时销毁需要自己写销毁方法DestroyEnd
    }
	void OnEnd()
	{
		m_Father.SendMessage("EndWildProp");
	}
    UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        // A cached atlas is reused. Otherwise one is built from the current mission's texture and
        // tagged WildProp, which the parent releases at the end. A missing texture returns null,
        // which leaves the sprite without an atlas.
        UIAtlas WildAtlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (WildAtlas == null)
        {
            string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D WildTex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, resName);
            if (WildTex == null)
            {
                return null;
            }
            WildAtlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(WildTex, resName,
                                                                            modelAtlas, "WildProp");
        }


        return WildAtlas;
    }
    /// <summary>
    /// Example: with 15 callbacks per pass and 2 passes, the parent is told after the 30th
    /// callback.
    /// </summary>
    void PlayAnimLastFrame()
    {
        m_AnimCount += 1;
        if (m_AnimCount >= m_AnimMaxCount)
        {
            F_PlayAnimEnd();
        }
    }

    /// <summary>
    /// 动画停止
    /// </summary>
    public void F_PlayAnimEnd()
    {
        m_AnimCount = 0;
        m_AnimGo += 1;
        if (m_AnimGo >= m_AnimAll)
        {
            m_SpeedUpAnim.F_StopPlayAnim();
			m_Father.SendMessage("EndWildProp");
        }
        else
        {
            m_SpeedUpAnim.F_StopPlayAnim();
            m_SpeedUpAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
        }
    }
}
