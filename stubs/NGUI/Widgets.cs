// Stand-in for NGUI (Tasharen) 2.x widgets: labels, sprites, atlases, sliders, button messages
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";

    // 没有渲染，像素对齐无事可做
    public void MakePixelPerfect() { }
}

public class UIAtlas : MonoBehaviour
{
    // 视图文件里写图集的内容: spriteNames = [a, b, c]；空白占位图集没有图
    public List<string> spriteNames = new List<string>();
    public Material spriteMaterial = new Material();

    public List<string> GetListOfSprites()
    {
        return new List<string>(spriteNames);
    }
}

public class UISlider : MonoBehaviour
{
    float m_Value = 1f;

    public float sliderValue
    {
        get { return m_Value; }
        set { m_Value = Math.Clamp(value, 0f, 1f); }
    }
}

// 按钮消息：点击时把按钮物体发给目标的方法
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>
    /// Sends on each click, even when disabled; NGUI's version sends only when enabled and its
    /// trigger is OnClick.
    /// </summary>
    void OnClick()
    {
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
