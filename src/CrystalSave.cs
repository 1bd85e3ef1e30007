/*
 * Crystals of one element found by a player, and how many of them the spell book has already
 * animated.
 */
using System;

[Serializable]
public class CrystalSave
{
    public string Name = "";
    public int    Qtde;
    public int    QtdeShowedAnimation;
    public bool   ShowedBookAnimation;
}
