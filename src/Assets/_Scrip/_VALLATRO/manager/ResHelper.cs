/*
 * Loads images from the persistent and streaming folders, reads resources from zip packs, and
 * downloads packs and files over WWW into persistent storage. Pack reads go through LoadRes in
 * three steps: check a per-pack cache, open the pack and keep it open, then scan its entries by
 * name. Downloads run as coroutines. The pack download keeps V_IsDownFile set until it ends and
 * reports by callback whether it was the background next-level download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

/*
 * 资源加载管理
 * 图片等文件在persistentDataPath下, 关卡资源包是ms/关卡名.assetbundle(zip: 图片和声音, 按不含扩展名的文件名读取)
 * 下载的资源包在persistentDataPath下, 随包资源在streamingAssetsPath下; 用WWW从服务器下载
 */
public class ResHelper : MonoBehaviour
{
    //下载结束时回调的类型
    public enum DownResType
    {
        ResPack,
        ResPackStart,
    }

    //是否是后台下载下一关的资源包
    public bool m_IfDownLoadNExtLevel = false;

    //已打开的资源包
    private Dictionary<string, ZipArchive> m_ResPackDic = new Dictionary<string, ZipArchive>();
    //已读取的资源: 资源包/名称->资源
    private Dictionary<string, UnityEngine.Object> m_ResDic = new Dictionary<string, UnityEngine.Object>();
    //下载文件大小
    private long m_DownFileSize;
    //是否正在下载资源包
    private bool m_IsDownFile = false;

    public long V_DownFileSize
    {
        get { return m_DownFileSize; }
        set { m_DownFileSize = value; }
    }

    public bool V_IsDownFile
    {
        get { return m_IsDownFile; }
    }

    #region 文件
    public bool F_IsExitsFileInRes(string path)
    {
        return File.Exists(Path.Combine(Application.persistentDataPath, path));
    }

    public Texture2D F_LoadImgFromResFile(string path)
    {
        return LoadImg(Path.Combine(Application.persistentDataPath, path));
    }

    public Texture2D F_LoadImgFromStreamFile(string path)
    {
        return LoadImg(Path.Combine(Application.streamingAssetsPath, path));
    }

    //读图片, 文件不存在时为null
    private Texture2D LoadImg(string file)
    {
        if (!File.Exists(file))
        {
            return null;
        }
        // The 2x2 size is only a starting size; LoadImage resizes the texture to the file's image.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(file));
        // The texture is named after the file without its extension, so .../bg.png gives bg.
        tex.name = Path.GetFileNameWithoutExtension(file);
        return tex;
    }

    //下载的年月日时分秒
    public List<int> F_GetDateTime()
    {
        DateTime now = DateTime.Now;
        return new List<int> { now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second };
    }
    #endregion

    #region 资源包
    //已下载资源包
    public bool F_IsExitsResPackFile(string packName)
    {
        return File.Exists(ResPackFile(Application.persistentDataPath, packName));
    }

    //随包资源包
    public bool F_IsHasMissionRes(string packName)
    {
        return File.Exists(ResPackFile(Application.streamingAssetsPath, packName));
    }

    public Texture2D F_GetTextureInResPack(string packName, string resName)
    {
        // Decoded textures are cached under pack/name, so repeated calls return the same object.
        return (Texture2D)LoadRes(packName, resName, delegate(byte[] data)
        {
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(data);
            return tex;
        });
    }

    public AudioClip F_GetAudioClipInResPack(string packName, string clipName)
    {
        return (AudioClip)LoadRes(packName, clipName, delegate(byte[] data) { return new AudioClip(); });
    }

    //关闭所有资源包
    public void F_CleanAllLoadResPack()
    {
        // Closing the packs also clears the resource cache, so later reads reopen the pack file.
        foreach (ZipArchive pack in m_ResPackDic.Values)
        {
            pack.Dispose();
        }
        m_ResPackDic.Clear();
        m_ResDic.Clear();
    }

    private string ResPackFile(string root, string packName)
    {
        // For example, pack lv1 under root R gives R/ms/lv1.assetbundle.
        return Path.Combine(root, "ms", packName + ".assetbundle");
    }

    //读资源包中的资源, 没有时为null
    private UnityEngine.Object LoadRes(string packName, string resName, Func<byte[], UnityEngine.Object> creat)
    {
        string key = packName + "/" + resName;
        UnityEngine.Object res;
        if (m_ResDic.TryGetValue(key, out res))
        {
            return res;
        }
        ZipArchive pack;
        if (!m_ResPackDic.TryGetValue(packName, out pack))
        {
            // A downloaded pack takes priority; the bundled copy is used only when no downloaded
            // file exists.
            string file = ResPackFile(Application.persistentDataPath, packName);
            if (!File.Exists(file))
            {
                file = ResPackFile(Application.streamingAssetsPath, packName);
            }
            if (!File.Exists(file))
            {
                return null;
            }
            // The archive stays open and cached until F_CleanAllLoadResPack disposes it.
            pack = ZipFile.OpenRead(file);
            m_ResPackDic.Add(packName, pack);
        }
        foreach (ZipArchiveEntry entry in pack.Entries)
        {
            // Entries match by file name alone, ignoring folders and extension, so img/bg.png
            // matches bg; the first matching entry wins.
            if (Path.GetFileNameWithoutExtension(entry.FullName) == resName)
            {
                MemoryStream data = new MemoryStream();
                using (Stream s = entry.Open())
                {
                    s.CopyTo(data);
                }
                res = creat(data.ToArray());
                res.name = resName;
                m_ResDic.Add(key, res);
                return res;
            }
        }
        // Misses are not cached, so each later request for a missing name rescans the entries.
        return null;
    }
    #endregion

    #region 下载
    /// <summary>
    /// 下载资源包, 结束时回调DownResType的值
    /// </summary>
    public void F_StartDownLoadResPack(string url, string savePath, string packName, NetManager.RequestCallbackStringTable callback)
    {
        // The flag is set before the coroutine starts, so V_IsDownFile is true from this call on.
        m_IsDownFile = true;
        StartCoroutine(DownLoadResPack(url, savePath, packName, callback));
    }

    private IEnumerator DownLoadResPack(string url, string savePath, string packName, NetManager.RequestCallbackStringTable callback)
    {
        // The flag is read at the start, so the reported type matches its value when the download
        // began; ResPack reports "0" and ResPackStart reports "1".
        DownResType resType = m_IfDownLoadNExtLevel ? DownResType.ResPack : DownResType.ResPackStart;
        WWW www = new WWW(url);
        yield return www;
        // Both flags are cleared whether or not the download succeeded.
        m_IsDownFile = false;
        m_IfDownLoadNExtLevel = false;
        if (SaveDownFile(www, savePath))
        {
            Debuger.Log("资源包下载完成: " + packName);
            // The callback runs only on success and is not null-checked, so it must be supplied.
            callback(((int)resType).ToString());
        }
    }

    /// <summary>
    /// 下载文件, 结束时回调保存路径
    /// </summary>
    public void F_DownLoadFile(string url, string savePath, NetManager.RequestCallbackStringTable callback = null)
    {
        StartCoroutine(DownLoadFile(url, savePath, callback));
    }

    private IEnumerator DownLoadFile(string url, string savePath, NetManager.RequestCallbackStringTable callback)
    {
        WWW www = new WWW(url);
        yield return www;
        // Here callback is optional and receives the relative savePath.
        if (SaveDownFile(www, savePath) && callback != null)
        {
            callback(savePath);
        }
    }

    private bool SaveDownFile(WWW www, string savePath)
    {
        if (www.error != null)
        {
            Debug.LogError("下载失败: " + www.url + " " + www.error);
            return false;
        }
        string file = Path.Combine(Application.persistentDataPath, savePath);
        // Missing folders are created, and an existing file at the path is overwritten.
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, www.bytes);
        return true;
    }
    #endregion
}
