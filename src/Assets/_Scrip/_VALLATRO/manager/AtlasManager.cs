/*
 * Builds NGUI atlases at runtime from textures and tracks them by name, with one tag per name for
 * bulk release. The single-image path reuses a cached atlas of the same name, while the animation
 * path always builds a new one. Release destroys the atlas objects, drops both dictionary entries
 * and can unload unused assets.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 图集管理
 * 由图片动态生成的图集按名称保存, 按标签或全部释放
 */
public class AtlasManager : MonoBehaviour
{
    //已生成的图集: 名称->图集
    private Dictionary<string, UIAtlas> m_ResDic = new Dictionary<string, UIAtlas>();
    //图集的标签: 名称->标签
    private Dictionary<string, string> m_TagDic = new Dictionary<string, string>();

    #region 图集
    /// <summary>
    /// 用图片生成只有一张图的图集, 并设置到精灵上
    /// </summary>
    /// <param name="sprite">精灵</param>
    /// <param name="resName">图片名称(同时作为图集和精灵名称)</param>
    /// <param name="tex">图片</param>
    /// <param name="shaderName">材质的Shader</param>
    /// <param name="tag">释放用的标签</param>
    public void F_ChangeImageAtlasFromResPack(UISprite sprite, string resName, Texture2D tex, string shaderName, string tag)
    {
        UIAtlas atlas = F_IsResInResDic(resName);
        // The cache is keyed by resName only, so a later call with the same name keeps the first
        // texture and shader.
        if (atlas == null)
        {
            atlas = CreatAtlas(resName, new Material(Shader.Find(shaderName)), tex, tag);
            atlas.spriteNames.Add(resName);
        }
        sprite.atlas = atlas;
        sprite.spriteName = resName;
    }

    /// <summary>
    /// 用图片生成动画图集, 帧的划分与模板图集相同
    /// </summary>
    public UIAtlas F_ChangeAnimFromTexture2d(Texture2D tex, string resName, UIAtlas modelAtlas, string tag)
    {
        // The model's material is copied so the shader and its settings match, and CreatAtlas then
        // replaces only its texture.
        UIAtlas atlas = CreatAtlas(resName, new Material(modelAtlas.spriteMaterial), tex, tag);
        atlas.spriteNames.AddRange(modelAtlas.GetListOfSprites());
        return atlas;
    }

    //已生成的图集, 没有时为null
    public UIAtlas F_IsResInResDic(string resName)
    {
        UIAtlas atlas;
        m_ResDic.TryGetValue(resName, out atlas);
        return atlas;
    }

    private UIAtlas CreatAtlas(string resName, Material mat, Texture2D tex, string tag)
    {
        GameObject obj = new GameObject(resName);
        obj.transform.parent = transform;
        obj.SetActive(false);   //图集是资源, 不是界面上的对象(不被按名字找到)
        UIAtlas atlas = obj.AddComponent<UIAtlas>();
        mat.mainTexture = tex;
        atlas.spriteMaterial = mat;
        // Indexer assignment overwrites any entry of the same name instead of throwing.
        m_ResDic[resName] = atlas;
        m_TagDic[resName] = tag;
        return atlas;
    }
    #endregion

    #region 释放
    //释放某标签的所有图集
    public void F_DelResByTagetStr(string tag, bool IfUnloadUnused = true)
    {
        // Keys are copied first because DelRes removes entries, and changing a Dictionary while
        // enumerating it throws.
        foreach (string resName in new List<string>(m_TagDic.Keys))
        {
            if (m_TagDic[resName] == tag)
            {
                DelRes(resName);
            }
        }
        // Passing false skips the unload, so several tags can be released before a single
        // UnloadUnusedAssets call.
        if (IfUnloadUnused)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    //释放全部图集
    public void F_RemoveAllAtlas()
    {
        foreach (string resName in new List<string>(m_ResDic.Keys))
        {
            DelRes(resName);
        }
        Resources.UnloadUnusedAssets();
    }

    private void DelRes(string resName)
    {
        // Destroying the object is deferred to the end of the frame, but the names are dropped at
        // once, so F_IsResInResDic returns null immediately.
        Destroy(m_ResDic[resName].gameObject);
        m_ResDic.Remove(resName);
        m_TagDic.Remove(resName);
    }
    #endregion
}
