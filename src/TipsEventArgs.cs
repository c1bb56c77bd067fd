/*
 * Event data carrying one tip id, which stays writable after construction.
 */
using System;
public class TipsEventArgs : EventArgs
{
    public int id;
    public TipsEventArgs(int id)
    {
        this.id = id;
    }
}
