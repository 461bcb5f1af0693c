/*
 * Global audio player that loads every clip under Resources/Sounds into a name-keyed dictionary.
 * It plays music on the object's first AudioSource and effects on the second. Other scripts reach
 * it through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundsManager : MonoBehaviour
{

    //单例模式
    public static SoundsManager Instance;

    //所有的声音和语音
    private AudioClip[] audioClips;

    //行成声音片段的字典
    private readonly Dictionary<string, AudioClip> _soundsClips = new Dictionary<string, AudioClip>();

    //声音播放器
    private AudioSource[] audioSources;
    private AudioSource BgAS;
    private AudioSource BtAs;

    /// <summary>
    /// Needs at least two AudioSource components on this GameObject; Dictionary.Add throws if two
    /// clips in Sounds share a name.
    /// </summary>
    void Awake()
    {
        Instance = this;
        //获取声音和语音，放到数组中 
        audioClips = Resources.LoadAll<AudioClip>("Sounds");
        audioSources = GetComponents<AudioSource>();
        BgAS = audioSources[0];
        BtAs = audioSources[1];
        //根据数组中的名字，设置字典中的名字
        foreach (AudioClip audioClip in audioClips)
        {
            _soundsClips.Add(audioClip.name, audioClip);
        }
    }
    //播放背景音乐
    public void PlayBGaudio(string audioName)
    {
        // Unmutes even when the name is not found, so a missing clip still undoes CloseBGaudio.
        BgAS.mute = false;
        //如果有这个声音
        if (_soundsClips.ContainsKey(audioName))
        {
            BgAS.clip = _soundsClips[audioName];
            BgAS.Play();
        }
    }
    //关闭音效
    public void CloseAudioEffect()
    {
        BtAs.mute = true;
    }
    //关闭背景音乐
    public void CloseBGaudio()
    {
        BgAS.mute = true;
    }
    //播放音效
    public void PlayAudioEffect(string audioEffectName)
    {
        //如果有这个声音
        if (_soundsClips.ContainsKey(audioEffectName))
        {
            // Only reached for known names; one shared source means a new effect replaces any
            // effect still playing. This overload keeps the mute flag, so effects stay silent
            // after CloseAudioEffect.
            BtAs.clip = _soundsClips[audioEffectName];
            BtAs.Play();
        }
    }
    //播放音效
    public void PlayAudioEffect(string audioEffectName, bool ismute)
    {
        BtAs.mute = ismute;
        //如果有这个声音
        if (_soundsClips.ContainsKey(audioEffectName))
        {
            BtAs.clip = _soundsClips[audioEffectName];
            BtAs.Play();
        }
    }
    // Use this for initialization
    void Start()
    {
        // Keeps this GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
