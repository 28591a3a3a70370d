/*
 * Runs the wild prop sequence that turns some board icons into wilds. Init takes the parent
 * object, registers for PropWildAnim, and shows the effect and plays the sound that match the
 * number of wild results; Update ends that phase after its WildTime. StartAnim then runs 15 to 19
 * shuffle rounds. Each round broadcasts PropWildAnim with the rounds left and a set of distinct
 * random icon positions, and HandleEventMsg starts the next round once replies have come in for
 * every position. After the last round a half-second delay sends PropWildEndAnim, tells the parent
 * EndWildProp and unregisters.
 */
using UnityEngine;
using System.Collections.Generic;

public class WildPropMain_pre : ViewBase,EventHandler
{
    public GameObject WildBg;//背景图
    public GameObject IconAdnim;
    public GameObject[] WildEff;//传进来的wild数
    public float[] WildTime;//Wild时间
   
    private GameObject m_Father = null;
    private bool m_IfWildEff = false;
    private float m_WIldEffGo = 0;
    private float m_WildEffTime = 0;//播放当前Wild数量的时间
    private List<WildPropSon_pre> m_WildPropScpList = new List<WildPropSon_pre>();
    /// <summary>
    /// Counts EndWildProp messages from the child icons against the number of wild results.
    /// </summary>
    private int m_WildPropScpListCount = 0;
    private int m_WildIndex = 0;//传进来的wildShu

    /// <summary>
    /// Positions for the current shuffle round; its size is the number of replies a round waits
    /// for.
    /// </summary>
    private List<int> m_WildPosList = new List<int>();//图案位置

    private int m_AnimTimes = 0;//改图案次数
    private int RandomNumWild = 0;
    private int m_ReceiveNum = 0; //接收次数
    private bool m_IfWildDelay = false;
    private float m_WIldDelayGo = 0;
    private float m_WildDelayTime = 0.5f;

    //音效
    public AudioClip[] m_Audios;
    AudioSource m_Source;

    //音效
    public AudioClip m_AudioWait;
    AudioSource m_SourceWait;

    // Use this for initialization
    void Start()
    {
         
    }
    // Update is called once per frame
    void Update()
    {
        if (m_IfWildEff)
        {			//  1秒播放完

            m_WIldEffGo += Time.deltaTime;
            if (m_WIldEffGo >= m_WildEffTime)
            {
                m_IfWildEff = false;
                m_WIldEffGo = 0;
                WildBg.SetActive(false);
                // m_WildIndex - 1 is the same effect index that Init turned on.
                this.WildEff[m_WildIndex - 1].SetActive(false);
                //图案开始变化
                this.StartAnim();
                // The start sound stops and the wait sound begins here; the wait sound is stopped
                // when the closing delay ends.
                StopDiamondStartEff();
               
                PlayDiamondStartEffWait();
            }
        }

        if (m_IfWildDelay)
        {
            m_WIldDelayGo += Time.deltaTime;
            if (m_WIldDelayGo >= m_WildDelayTime)
            {
                m_WIldDelayGo = 0;
                m_IfWildDelay = false;
                StopDiamondStartEffWait();
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PropWildEndAnim, null, null);
                m_Father.SendMessage("EndWildProp");
                UnregisterObjEvent(this);
            }
        }

    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.PropWildAnim:
                // Only replies whose first parameter is 0 are counted. The broadcasts sent here
                // carry the rounds left, which is at least 1, so this handler ignores its own
                // messages.
                if ((int)Parameter1 == 0)
                {
                    m_ReceiveNum = m_ReceiveNum + 1;
                    if (m_ReceiveNum >= m_WildPosList.Count)
                    {
                        // Example: with 3 positions, the third reply finishes a round. Rounds left
                        // then drop by one, and at 0 the closing delay starts instead of a new
                        // round.
                        m_AnimTimes = m_AnimTimes - 1;
                        if (m_AnimTimes <= 0)
                        {
                            m_ReceiveNum = 0;
                            m_IfWildDelay = true;
                        }
                        else
                        {
                            m_WildPosList.Clear();
                            // The round with one left shows the real result positions, so the
                            // shuffle settles on them.
                            if (m_AnimTimes == 1)
                            {
                                m_WildPosList = m_ControlMgr.m_DBMgr.m_slotsDB.V_UseWildResult;
                            }
                            else
                            {
                                // Needs V_AllIconCount to be at least m_WildIndex; otherwise no
                                // set of distinct picks is big enough and this loop cannot end.
                                while (m_WildPosList.Count < m_WildIndex)
                                {
                                    RandomNumWild = Random.Range(0, m_ControlMgr.m_DBMgr.m_slotsDB.V_AllIconCount);
                                    if (!m_WildPosList.Contains(RandomNumWild))
                                    {
                                        m_WildPosList.Add(RandomNumWild);
                                    }
                                }
                            }
                            m_ReceiveNum = 0;
                            for (int i = 0; i < m_WildPosList.Count; i++)
                            {
                                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PropWildAnim, m_AnimTimes, m_WildPosList[i]);
                            }
                        }
                    } 
                }
                break;
        }
    }
    void StartAnim()
    {
        // Random.Range with ints excludes the maximum, so there are 15 to 19 rounds.
        m_AnimTimes = Random.Range(15, 20);
        m_WildPosList.Clear();
        while (m_WildPosList.Count < m_WildIndex)
        {
            RandomNumWild = Random.Range(0, m_ControlMgr.m_DBMgr.m_slotsDB.V_AllIconCount);
            if (!m_WildPosList.Contains(RandomNumWild))
            {
                m_WildPosList.Add(RandomNumWild);
            }
        }

        m_ReceiveNum = 0;
        for (int i = 0; i < m_WildPosList.Count; i++)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PropWildAnim, m_AnimTimes, m_WildPosList[i]);
        }
    }
    
    public void Init(GameObject father)
    {
        safeUseDB(); 

        RegisterEventHandle(EM_GAMEEVENT.PropWildAnim, this);

        // The number of wild results picks the effect, its duration and its sound, e.g. 3 results
        // use WildEff[2], WildTime[2] and m_Audios[2]. It must be between 1 and the length of each
        // array.
        this.m_WildIndex = m_ControlMgr.m_DBMgr.m_slotsDB.V_UseWildResult.Count;

        this.m_WildEffTime = this.WildTime[this.m_WildIndex - 1];
        this.m_WIldEffGo = 0;
        this.WildEff[m_WildIndex - 1].SetActive(true);
        this.m_IfWildEff = true;

        this.m_Father = father;

        PlayDiamondStartEff(this.m_WildIndex - 1);

    
    }
    void CreateWildPropSon(Vector3 pos , int InconIndex)
    {
        GameObject NewWildPropSon;
        NewWildPropSon = (GameObject)GameObject.Instantiate(this.IconAdnim);
        NewWildPropSon.name = "WildPropSon";
        NewWildPropSon.transform.parent = this.transform;

        // The icon appears at a random board position with a z of -1, then flies to pos, which
        // becomes its end point.
        Vector3 WildPropEndPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(Random.Range(0, m_ControlMgr.m_DBMgr.m_slotsDB.V_AllIconCount));//随机数

        NewWildPropSon.transform.localPosition = new Vector3(WildPropEndPos.x, WildPropEndPos.y, -1);
        NewWildPropSon.transform.localScale = new Vector3(1, 1, 1);

        WildPropSon_pre Wild = NewWildPropSon.GetComponent<WildPropSon_pre>();
        if (Wild != null)
        {
            Wild.Init(pos,InconIndex, this.gameObject);
            m_WildPropScpList.Add(Wild);
        }
        else
        {
            Debug.LogError("没有找到standWild动画");
        }

    }
    /// <summary>
    /// Setting the timer to its end makes the next Update close the effect phase early.
    /// </summary>
    void EndWildEff()
    {
        if (this.m_IfWildEff)
        {
            this.m_WIldEffGo = this.m_WildEffTime;
        }
    }
    void EndWildProp()
    {
        // Each child sends EndWildProp when its animation ends. Once as many have arrived as there
        // are wild results, every result position is set to IconIndex both on screen and in the
        // DB.
        this.m_WildPropScpListCount++;
        if (this.m_WildPropScpListCount >= m_ControlMgr.m_DBMgr.m_slotsDB.V_UseWildResult.Count)
        {
            int IconIndex = 11;//手
            List<int> WildPos = m_ControlMgr.m_DBMgr.m_slotsDB.V_UseWildResult;
            for (int i = 0; i < WildPos.Count; i++)
            {
                
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ChangeIconPic, WildPos[i], IconIndex);
                m_ControlMgr.m_DBMgr.m_slotsDB.F_SetIconIntByIndex(WildPos[i], IconIndex);
                // Child i is destroyed along with position i, so m_WildPropScpList needs an entry
                // for every result position.
                Destroy(this.m_WildPropScpList[i].gameObject);
            }
            this.m_WildPropScpList.Clear();

            // Releases the atlases tagged WildProp, the tag WildPropSon_pre uses when it builds
            // its animation atlas.
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("WildProp", false);

            this.m_Father.SendMessage("EndWildProp");
        }
    }

    void initSoundEff()
    {

    }

    void PlayDiamondStartEff(int index)
    {
        // With effects closed no clip plays and m_Source is not assigned, which is why the stop
        // methods check for null first.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {
            m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audios[index], false);
        }
    }

    void StopDiamondStartEff()
    {
        if (this.m_Source != null && this.m_Source.isPlaying)
        {
            this.m_Source.Stop();
        }
    }

    void PlayDiamondStartEffWait()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {
            m_SourceWait = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_AudioWait, false);
        }
    }

    void StopDiamondStartEffWait()
    {
        if (this.m_SourceWait != null && this.m_SourceWait.isPlaying)
        {
            this.m_SourceWait.Stop();
        }
    }
}
