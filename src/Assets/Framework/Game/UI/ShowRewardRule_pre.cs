/*
 * Switches the win-line display between three states: line only, line with details, or both
 * hidden.
 */
using UnityEngine;

/// <summary>
/// 旧的中奖线显示: 线, 详细信息
/// </summary>
public class ShowRewardRule_pre : ViewBase
{
    public GameObject Line;
    public GameObject Detailed;

    public void F_OnlyShowLine(bool show)
    {
        Line.SetActive(show);
        // Details stay hidden here even when show is true.
        Detailed.SetActive(false);
    }

    public void F_ShowDetailedInfo(bool show)
    {
        Line.SetActive(show);
        Detailed.SetActive(show);
    }

    public void F_Close()
    {
        Line.SetActive(false);
        Detailed.SetActive(false);
    }
}
