// Stand-in for NGUI (Tasharen) 2.x panels: UIDraggablePanel, UIScrollBar, UICenterOnChild
using System;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    float m_Value;

    public float scrollValue
    {
        get { return m_Value; }
        set { m_Value = Math.Clamp(value, 0f, 1f); }
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public UIScrollBar verticalScrollBar;
}

// 挂在可拖动面板下的子物体根上，把面板移到某一组子物体居中
public class UICenterOnChild : MonoBehaviour
{
    // 游戏只用立即居中（instant = true）
    public void F_SetShowGroupIndex(int index, bool instant)
    {
        if (index >= transform.childCount) return;
        Transform panel = transform.parent;
        panel.localPosition = panel.localPosition - transform.localPosition - transform.GetChild(index).localPosition;
    }
}
