/*
 * Integer ids for buff kinds; noID keeps the int default, zero.
 */
using UnityEngine;

public class BuffEventID
{
    public static int noID;
    public static int poisoningID = 1;
    public static int bleedingID = 2;
    public static int burnID = 3;
    public static int weakID = 4;
}
