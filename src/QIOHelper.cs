/// <summary>
/// 数据本地存储  序列化 ；反序列化  其他数据格式
/// </summary>
public static class QIOHelper
{
    /// <summary>
    /// 存储数据
    /// </summary>
    /// <param name="_Key"></param>
    /// <param name="pObject"></param>
    public static void SetData(string _Key, object pObject)
    {
        // Stores the object as URL-escaped JSON text under the key; GetData reverses both steps.
        string _Value = SerializeObject( pObject ) ;
        SaveStrDataByKey( _Key , _Value );
    }
    /// <summary>
    /// 读取数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_Key"></param>
    /// <returns></returns>
    public static T GetData<T>(string _Key) where T : class
    {
        // default(T) is null because T is a class, so a missing key or an empty stored string
        // returns null without any parsing.
        T _Object = default(T);
        string _StrValue = GetStrDateByKey(_Key , string.Empty);
        if (_StrValue != string.Empty)
        {
            _Object = DeserializeObject<T>( _StrValue ) as T;
        }
        return _Object;
    }
    public static string GetStrDateByKey(string _Key , string _DefaultValues)
    {
        return UnityEngine.PlayerPrefs.GetString( _Key , _DefaultValues );
    }

    public static void SaveStrDataByKey(string _Key , string _Value)
    {
        UnityEngine.PlayerPrefs.SetString( _Key,_Value );
        // Every save helper writes to disk at once through PlayerPrefs.Save.
        UnityEngine.PlayerPrefs.Save();
    }

    public static int GetIntDateByKey(string _Key, int _DefaultValue)
    {
        return UnityEngine.PlayerPrefs.GetInt(_Key , _DefaultValue);
    }

    public static void SaveIntDataByKey(string _Key, int _Value)
    {
        UnityEngine.PlayerPrefs.SetInt( _Key, _Value );
        UnityEngine.PlayerPrefs.Save();
    }

    public static float GetFloatDateByKey(string _Key , float _DefaultValue)
    {
        return UnityEngine.PlayerPrefs.GetFloat( _Key , _DefaultValue );
    }

    public static void SaveFloatDataByKey(string _Key, float _Value)
    {
        UnityEngine.PlayerPrefs.SetFloat( _Key , _Value );
        UnityEngine.PlayerPrefs.Save();
    }

    public static void DeleteData(string _Key)
    {
        // Unlike the save helpers, no PlayerPrefs.Save follows the deletion.
        UnityEngine.PlayerPrefs.DeleteKey( _Key );
    }

    public static void DeleteAllData()
    {
        UnityEngine.PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// 序列化
    /// </summary>
    /// <param name="pObject"></param>
    /// <returns></returns>
    private static string SerializeObject(object pObject)
    {
        string _StrJson = string.Empty;
        // JsonUtility writes only fields it can serialize, such as the public fields of
        // serializable types; properties and dictionaries are left out.
        _StrJson = UnityEngine.JsonUtility.ToJson( pObject );
        // The JSON is percent-escaped before storage, so a quote character is stored as %22;
        // DeserializeObject must unescape it before parsing.
        _StrJson =UnityEngine.WWW.EscapeURL( _StrJson );
        return _StrJson;
    }
    /// <summary>
    /// 反序列化
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="pString"></param>
    /// <returns></returns>
    private static T DeserializeObject<T>(string pString) where T : class
    {
        string _StrJson = UnityEngine.WWW.UnEscapeURL( pString );
        // FromJson builds a new T from the text, and fields missing from the JSON keep their
        // default values.
        T _Reader = UnityEngine.JsonUtility.FromJson<T>( _StrJson );
        return _Reader;
    }
}
