/*
 * Shows one sign-in day with its normal and VIP rewards. A click on today's unclaimed day asks the
 * parent window to claim it, and SetYes marks the day as claimed.
 */
using UnityEngine;

/*
 * 每日签到的一天(DayBonusNew2_pre生成)
 * 点今天时通知签到窗口领取
 */
public class DayBonus_Btn_pre : MonoBehaviour
{
    public UILabel DayLab;
    //今天的底图, 已签到标记
    public GameObject TodayBg;
    public GameObject YesObj;
    //普通与VIP奖励: 钻石, 道具图片与数量
    public UILabel DiamLab;
    public UISprite PropSprite;
    public UILabel PropLab;
    public UILabel VipDiamLab;
    public UISprite VipPropSprite;
    public UILabel VipPropLab;
    private GameObject m_Father;

    public void InitDayBonusBtn(int index, int day, bool ifYes, int month, bool ifBg, int diam, int propType, int propValue,
        int vipDiam, int vipPropType, int vipPropValue, GameObject father)
    {
        m_Father = father;
        // For example, month 3 and day 7 show 3/7.
        DayLab.text = month + "/" + day;
        TodayBg.SetActive(ifBg);
        YesObj.SetActive(ifYes);
        // n0 groups thousands with no decimals, so 12000 becomes 12,000 in an English culture.
        DiamLab.text = diam.ToString("n0");
        // The prop type number is used directly as the sprite name.
        PropSprite.spriteName = propType.ToString();
        PropLab.text = propValue.ToString("n0");
        VipDiamLab.text = vipDiam.ToString("n0");
        VipPropSprite.spriteName = vipPropType.ToString();
        VipPropLab.text = vipPropValue.ToString("n0");
    }

    public void SetYes()
    {
        YesObj.SetActive(true);
    }

    void OnClick()
    {
        // Days without the today background, or already marked as claimed, ignore clicks.
        if (TodayBg.activeSelf && !YesObj.activeSelf)
        {
            m_Father.SendMessage("OnClickToday");
        }
    }
}
