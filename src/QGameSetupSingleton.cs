/// <summary>
/// 游戏基本设置
/// </summary>
public class QGameSetupSingleton : Singleton<QGameSetupSingleton>
{
    private bool _music = true;
    private bool _effect = true;

    /// <summary>
    /// Each setter stores the value and reapplies the settings through QAudioSingleton, even when
    /// the value has not changed.
    /// </summary>
    public bool SoundMusic { get { return _music; } set { _music = value; UpdateMusicSet(); } }
    public bool SoundEffect { get { return _effect; } set { _effect = value; UpdateMusicSet(); } }

    QGameSetupSingleton()
    {
    }

    /// <summary>
    /// Reads the saved switches into the backing fields without using the setters, so it applies
    /// them once itself; GameLocalDataInfo must already hold GameProperties.
    /// </summary>
    public void Init()
    {
        //Music 
        _music = Singleton<GameLocalDataInfo>.Instance.GameProperties.systemSettings.musicVolumnOn;

        //Effect
        _effect = Singleton<GameLocalDataInfo>.Instance.GameProperties.systemSettings.effectVolumnOn;

        UpdateMusicSet();
    }

    private void UpdateMusicSet()
    {
        MonoSingleton<QAudioSingleton>.Instance.UpdateAudioSet();
    }
}
