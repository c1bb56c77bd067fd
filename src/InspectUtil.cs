/*
 * Builds log text from lists and dictionaries, placing the separator only between items. A null
 * collection gives null, and an empty one gives an empty string.
 */
using System.Collections.Generic;

public class InspectUtil{

    /// <summary>
    /// Example: a list of 1, 2, 3 with the default separator gives "1 2 3".
    /// </summary>
    public static string InspectList<T>(List<T> list, string seporator = " "){
        if(list == null){
            return null;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        bool notFirstFlag = false;
        foreach (T item in list)
        {
            if(!notFirstFlag){
                notFirstFlag = true;
                sb.Append(item);
            }
            else{
                sb.Append(seporator + item);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Each pair prints as key = value, in the dictionary's enumeration order, with three spaces
    /// between pairs by default.
    /// </summary>
    public static string InspectDict<K, V>(Dictionary<K, V> dictionary, string seporator = "   "){
        if(dictionary == null){
            return null;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        bool notFirstFlag = false;
        foreach (var item in dictionary)
        {
            if(!notFirstFlag){
                notFirstFlag = true;
                sb.Append(item.Key + " = " + item.Value);
            }
            else{
                sb.Append(seporator + item.Key + " = " + item.Value);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Unlike the other two methods, the separator comes before each key and again after that key's
    /// pairs, each followed by a newline. Inner pairs are only prefixed by three spaces, so key 1
    /// holding a = x gives ",1\n   a = x,\n".
    /// </summary>
    public static string InspectDict4SpecialDic(Dictionary<int, Dictionary<string, string>> dictionary, string seporator = ","){
        if(dictionary == null){
            return null;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (var pair in dictionary)
        {
            sb.Append(seporator + pair.Key + "\n");
            foreach (var item in pair.Value)
            {
                sb.Append("   " + item.Key + " = " + item.Value);
            }
            sb.Append(seporator + "\n");
        }
        return sb.ToString();
    }
}
