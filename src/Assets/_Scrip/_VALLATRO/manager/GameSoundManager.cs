/*
 * Pools AudioSource components on this object. Playing a clip reuses a stopped source holding the
 * same clip or adds a new one, and all sources stop when a new scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 声音管理
 * 用挂在本对象上的AudioSource播放, 音效关闭时不播放
 */
public class GameSoundManager : MonoBehaviour
{
    //已添加的声源
    private List<AudioSource> m_SourceList = new List<AudioSource>();

    /// <summary>
    /// 播放声音, 返回所用的声源
    /// </summary>
    public AudioSource F_PlayNewAudioClip(AudioClip clip, bool IfLoop = false)
    {
        //只重用放过同一声音且已停的声源: 调用者会留着声源再播放或停止
        AudioSource source = null;
        foreach (AudioSource audio in m_SourceList)
        {
            // For example, if a clip is still playing in its only source, the next play of that
            // clip adds a second source.
            if (!audio.isPlaying && audio.clip == clip)
            {
                source = audio;
                break;
            }
        }
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            m_SourceList.Add(source);
        }
        source.clip = clip;
        source.loop = IfLoop;
        // With effects off, the source is still set up and returned, just not started.
        if (ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != (int)DataBase.EffectType.OFF)
        {
            source.Play();
        }
        return source;
    }

    //换场景时停下上一场景放的声音
    void OnLevelWasLoaded(int level)
    {
        // Unity sends this after a scene loads, and looping sources stop too.
        foreach (AudioSource source in m_SourceList)
        {
            source.Stop();
        }
    }

    //读取Resources下的声音
    public AudioClip F_GetResAudioClip(string path)
    {
        return Resources.Load<AudioClip>(path);
    }

    //此声音是否正在播放
    public bool F_IsPlayingSoundEff(AudioClip clip)
    {
        // Only sources created by F_PlayNewAudioClip are checked.
        foreach (AudioSource source in m_SourceList)
        {
            if (source.isPlaying && source.clip == clip)
            {
                return true;
            }
        }
        return false;
    }
}
