/*
 * Init must run before the other methods, since it creates both sources. Volume and mute live on
 * the sources, and clips are looked up through LoadClip.
 */
using UnityEngine;

/// <summary>
/// 声音管理：一个播放背景音乐的音源，一个播放音效的音源。
/// 声音名是 AudioName 的键，资源路径是 AudioPath 中同名字段的值。
/// </summary>
public class QAudioSingleton : MonoSingleton<QAudioSingleton>
{
    private AudioSource _musicSource;
    private AudioSource _effectSource;

    public void Init()
    {
        _musicSource = gameObject.AddComponent<AudioSource>();
        _musicSource.loop = true;
        _effectSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// 应用音乐和音效开关：关闭的一类静音，打开后立即恢复。
    /// </summary>
    public void UpdateAudioSet()
    {
        // Mute is set only here, so a changed setting takes effect when this is called.
        _musicSource.mute = !Singleton<QGameSetupSingleton>.Instance.SoundMusic;
        _effectSource.mute = !Singleton<QGameSetupSingleton>.Instance.SoundEffect;
    }

    /// <summary>
    /// 循环播放背景音乐；音乐关闭时静音播放，打开时即可听到。
    /// </summary>
    public void PlayeMusicAudio(string name, float volume)
    {
        _musicSource.clip = LoadClip(name);
        _musicSource.volume = volume;
        _musicSource.Play();
    }

    /// <summary>
    /// 播放音效；音效关闭时不播放。
    /// </summary>
    public void PlayerEffectAudio(string name, float volume = 1)
    {
        if (!Singleton<QGameSetupSingleton>.Instance.SoundEffect)
        {
            return;
        }
        // There is one effect source: a new effect replaces the clip and cuts off the one still
        // playing.
        _effectSource.clip = LoadClip(name);
        _effectSource.volume = volume;
        _effectSource.Play();
    }

    private static AudioClip LoadClip(string name)
    {
        // Reads a public field of AudioPath by name. An unknown name makes GetField return null,
        // and the call throws.
        string path = (string)typeof(AudioPath).GetField(name).GetValue(null);
        return Resources.Load<AudioClip>(path);
    }
}
