/*
 * Turns text arguments into an int, an int array, a float array or a bool, and returns the given
 * default when the text is null or only whitespace.
 */
using System;
using System.Globalization;

public class ArgumentParseUtil
{
    public static int ReadArgAsInt(string args, int defaultValue = 0){
        if(args == null || args.Trim().Length == 0){
            return defaultValue;
        }
        // int.Parse allows surrounding whitespace, but it throws FormatException on anything that
        // is not a number.
        return int.Parse(args);
    }

    public static int[] ReadArgAsIntArray(string args, int[] defaultValue = null){
        if(args == null || args.Trim().Length == 0){
            return defaultValue;
        }
        // Empty items are not dropped, so "1,,2" throws on its empty middle item, and a trailing
        // comma throws in the same way.
        string[] values = args.Split(',');
        int[] results = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            results[i] = int.Parse(values[i]);
        }
        return results;
    }

    public static float[] ReadArgAsFloatArray(string args, float[] defaultValue = null){
        if(args == null || args.Trim().Length == 0){
            return defaultValue;
        }
        string[] values = args.Split(',');
        float[] results = new float[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // The definitions write decimals with a dot, whatever the player's culture.
            results[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        return results;
    }

    public static bool ReadArgAsBool(string args, bool defaultValue = false){
        if(args == null || args.Trim().Length == 0){
            return defaultValue;
        }
        // After trimming, only "0" and "false" in any letter case give false; any other text, such
        // as "no", gives true.
        args = args.Trim().ToLower();
        if(args == "0" || args == "false"){
            return false;
        }
        return true;
    }
    
}
