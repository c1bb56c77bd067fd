using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Name obj.
/// </summary>
public struct ListName_Obj
{
    /// <summary>
    /// The name and object lists are parallel, but nothing here keeps their lengths equal.
    /// </summary>
    public int pathID;
    public List<string> nameList;
    public List<GameObject> objList;
}
