/*
 * Fills one inbox entry with the time and text of the SettingDB news item at the given index. It
 * exposes its collider height for layout.
 */
using UnityEngine;

/*
 * 收件箱的一条公告(InBoxInfo_pre生成)
 */
public class InBoxListBox_pre : MonoBehaviour
{
    public UILabel TimeLab;
    public UILabel InfoLab;
    //公告框的大小
    public BoxCollider BoxSize;

    public float V_BoxH
    {
        get { return BoxSize.size.y; }
    }

    public void F_InitInfo(int index)
    {
        SettingDB.NewsInfo info = ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.F_GetNewByIndex(index);
        TimeLab.text = info.NewsTime;
        InfoLab.text = info.Text;
    }
}
