/*
 * Plays sounds by name. The first use of a name adds an AudioSource to this object and loads its
 * clip from Resources; later calls reuse that source, so one name never overlaps itself. Loop and
 * pitch are settings on that shared source, so they carry over to later plays of the same name.
 * Names played as BgMusic are remembered so StopBackground can stop them. ClearAllAudio destroys
 * every source and forgets both the cache and the background list.
 */
using System.Collections.Generic;
using UnityEngine;

// 声音管理: 每个声音名一个AudioSource, 声音文件在 Resources/Audio/<名字>
public class SEHAudioManager : MonoSingleton<SEHAudioManager>
{
    private Dictionary<string, AudioSource> m_DicAudio = new Dictionary<string, AudioSource>();
    private List<string> m_lstBackground = new List<string>();

    private string m_strPath = "Audio/";

    private AudioSource GetAudio(string _name)
    {
        AudioSource audio;
        if (!m_DicAudio.TryGetValue(_name, out audio))
        {
            audio = gameObject.AddComponent<AudioSource>();
            // If no clip is found, Resources.Load returns null; the source is still cached with no
            // clip.
            audio.clip = Resources.Load(m_strPath + _name) as AudioClip;
            m_DicAudio.Add(_name, audio);
        }
        return audio;
    }

    // _loop 循环, _replay 正在播放时是否从头播放
    public void PlayAudio(string _name, bool _loop, bool _replay, AudioType _type = AudioType.Sound)
    {
        AudioSource audio = GetAudio(_name);
        // A name counts as background only if some call passes BgMusic; it is added once, however
        // often it is played.
        if (_type == AudioType.BgMusic && !m_lstBackground.Contains(_name))
        {
            m_lstBackground.Add(_name);
        }
        audio.loop = _loop;
        // With _replay false, a sound already playing keeps going, e.g. looping music is not
        // restarted by a repeat call.
        if (_replay || !audio.isPlaying)
        {
            audio.Play();
        }
    }

    public void PlayerAudioSoundPitch(string _name, float _pitch)
    {
        SetAudioPitch(_name, _pitch);
        // Always restarts from the beginning, without loop, as Sound type.
        PlayAudio(_name, false, true);
    }

    public void SetAudioPitch(string _name, float _pitch)
    {
        GetAudio(_name).pitch = _pitch;
    }

    public void StopAudio(string _name)
    {
        AudioSource audio;
        // Lookup only: an unknown name does nothing and creates no source, unlike SetAudioPitch,
        // which goes through GetAudio.
        if (m_DicAudio.TryGetValue(_name, out audio))
        {
            audio.Stop();
        }
    }

    public bool IsAudioPlaying(string _name)
    {
        AudioSource audio;
        return m_DicAudio.TryGetValue(_name, out audio) && audio.isPlaying;
    }

    public void StopBackground()
    {
        foreach (string name in m_lstBackground)
        {
            StopAudio(name);
        }
    }

    public void ClearAllAudio()
    {
        foreach (AudioSource audio in m_DicAudio.Values)
        {
            // Destroys the AudioSource components only, not the manager's object.
            Destroy(audio);
        }
        m_DicAudio.Clear();
        m_lstBackground.Clear();
    }
}
