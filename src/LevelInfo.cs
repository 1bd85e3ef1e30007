/*
 * The saved result of one level: stars won, whether it was completed and the moves it took.
 */
using System;

[Serializable]
public class LevelInfo
{
    public int  Level;
    public int  Stars;
    public bool Completed;
    public int  Movements;
}
