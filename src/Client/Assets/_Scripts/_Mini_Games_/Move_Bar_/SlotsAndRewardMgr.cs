/*
 * On start, adds the move bar prefab under this object when the current mission has a positive
 * collect count.
 */
using UnityEngine;

/*
 * 老虎机与奖励区域(移动条打开时为"max", 关闭时为"min")
 */
public class SlotsAndRewardMgr : MonoBehaviour
{
    public string minify = "min";

    //关卡有移动条(pl 2)时放上移动条
    void Start()
    {
        SlotsMachineDB db = ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB;
        if (db.V_NowMission.AllTopCollectNum <= 0) return;
        db.V_ALLTopCollectName = "ALLTopCollect";
        GameObject bar = (GameObject)Instantiate(Resources.Load("MoveBar"));
        // CollectSpriteIcon_pre finds the bar by this exact name.
        bar.name = "MoveBarObj";
        bar.transform.parent = transform;
        bar.GetComponent<MoveBar_pre>().InitScr(gameObject);
    }
}
