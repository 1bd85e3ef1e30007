/*
 * Keys of the story dialog sequences a player has already seen on the map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerDialog
{
    public List<string> Dialogs = new List<string>();
}
