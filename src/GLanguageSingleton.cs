/*
 * Keeps every loaded language table in memory and makes one of them the active word table. Init
 * loads Chinese and English through GameDateLoad, then applies the saved PlayerPrefs choice, or 1
 * cast to gLanguageType when none is saved. ChangeLanguageType points _dicAllWords at that table
 * and saves the choice.
 */
using System.Collections.Generic;


//多语言控制单例
public class GLanguageSingleton : Singleton<GLanguageSingleton>
{
    //总的数据
    private Dictionary<gLanguageType , Dictionary<string , Dictionary<int , Dictionary<string , string>>>> _dicAllLanguage;
    private gLanguageType _curType = gLanguageType.None;

    private GLanguageSingleton()
    {
        _dicAllLanguage = new Dictionary<gLanguageType , Dictionary<string , Dictionary<int , Dictionary<string , string>>>>();
    }

    private string _keyLanguageType = "_keyLanguageType";

    public void Init()
    {
        _dicAllLanguage.Add( gLanguageType.Chinese , Singleton<GameDateLoad>.Instance.LoadLanguage( gLanguageType.Chinese ) );
        _dicAllLanguage.Add( gLanguageType.English , Singleton<GameDateLoad>.Instance.LoadLanguage( gLanguageType.English ) );
        //设置初始语言
        int _type = UnityEngine.PlayerPrefs.GetInt(_keyLanguageType , 1);
        ChangeLanguageType((gLanguageType)_type);
    }
    //替换当前语言
    public void ChangeLanguageType(gLanguageType _Type)
    {
        _curType = _Type;
        // Only Chinese and English are loaded, so any other value, None included, throws
        // KeyNotFoundException here.
        Singleton<GameDateLoad>.Instance._dicAllWords = _dicAllLanguage[_Type];

        UnityEngine.PlayerPrefs.SetInt( _keyLanguageType , (int)_curType);
        UnityEngine.PlayerPrefs.Save();
    }
}
