/// <summary>
/// Two tables of audio identifiers with matching member names. AudioPath gives each sound a
/// resource path under the "Source/" prefix, and AudioName gives the bare key, so each AudioPath
/// value is "Source/" followed by the AudioName value of the same member. Because the pairs match,
/// code can go from a key to its path by using the same member name on the other class. Both hold
/// plain public static string fields rather than constants, so a reassignment anywhere changes the
/// value that every later reader sees. AudioPath can be instantiated while AudioName is static, but
/// neither has any instance state.
/// </summary>
public class AudioPath
{
    public static System.String BGMusic = "Source/Bgm";
    public static System.String ChangeRound = "Source/ChangeRound";
    public static System.String ChoiceLevel = "Source/ChoiceLevel";
    public static System.String OpenZhuangpei2 = "Source/OpenZhuangpei2";
    public static System.String CloseZhuangpei2 = "Source/CloseZhuangpei2";
    public static System.String OpenGameOverUI = "Source/OpenGameOverUI";
    public static System.String OpenWinUI = "Source/OpenWinUI";
    public static System.String OpenPaper = "Source/OpenPaper";
    public static System.String CombatStart = "Source/CombatStart";
    public static System.String GetEquipReward = "Source/GetEquipReward";
    public static System.String MainButtonDropOut = "Source/MainButtonDropOut";
    public static System.String ClickButton1 = "Source/ClickButton1";
    public static System.String ClickButton2 = "Source/ClickButton2";
    public static System.String OverRoundButton = "Source/OverRoundButton";
    public static System.String ClickEquip = "Source/ClickEquip";
    public static System.String ClickGetCardButton = "Source/ClickGetCardButton";
    public static System.String CardReject = "Source/CardReject";
    public static System.String CardSelect = "Source/CardSelect";
    public static System.String CardDestroy = "Source/CardDestroy";
    public static System.String MonsterCardAppear = "Source/MonsterCardAppear";
    public static System.String NormalAttack = "Source/NormalAttack";
    public static System.String DodgedAttack = "Source/DodgedAttack";
}

/// <summary>
/// Bare keys. Adding a sound means adding a field here and a field with the same name in AudioPath,
/// or the two tables fall out of step.
/// </summary>
public static class AudioName
{
    /// <summary>
    /// Each value repeats its field name exactly; for example, BGMusic holds "BGMusic".
    /// </summary>
    public static System.String BGMusic = "BGMusic";
    public static System.String ChangeRound = "ChangeRound";
    public static System.String ChoiceLevel = "ChoiceLevel";
    public static System.String OpenZhuangpei2 = "OpenZhuangpei2";
    public static System.String CloseZhuangpei2 = "CloseZhuangpei2";
    public static System.String OpenGameOverUI = "OpenGameOverUI";
    public static System.String OpenWinUI = "OpenWinUI";
    public static System.String OpenPaper = "OpenPaper";
    public static System.String CombatStart = "CombatStart";
    public static System.String GetEquipReward = "GetEquipReward";
    public static System.String MainButtonDropOut = "MainButtonDropOut";
    public static System.String ClickButton1 = "ClickButton1";
    public static System.String ClickButton2 = "ClickButton2";
    public static System.String OverRoundButton = "OverRoundButton";
    public static System.String ClickEquip = "ClickEquip";
    public static System.String ClickGetCardButton = "ClickGetCardButton";
    public static System.String CardReject = "CardReject";
    public static System.String CardSelect = "CardSelect";
    public static System.String CardDestroy = "CardDestroy";
    public static System.String MonsterCardAppear = "MonsterCardAppear";
    public static System.String NormalAttack = "NormalAttack";
    public static System.String DodgedAttack = "DodgedAttack";
}
