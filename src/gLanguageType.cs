/*
 * Language choices with the same names and values as eLanguageType.
 */
using UnityEngine;

public enum gLanguageType
{
    English = 0,
    Chinese = 1,
    None = 2,
} 
