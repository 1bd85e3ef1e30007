/*
 * Everything saved for one player: name and mode, coins, level progress and stars, the spell book's
 * pages and crystals, the story dialogs already seen and the power-ups.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerSaveData
{
    public string     Name = "";
    public GameMode   GameMode;
    public Difficulty Difficulty;
    public int        Coin;
    public int        Level         = 1;
    public int        UnlockedLevel = 1;
    public List<LevelInfo> LevelList = new List<LevelInfo>();

    public List<int> UnlockedBookPages = new List<int>();
    public int       ActivePageBook    = 1;
    public bool      BookRasgado;
    public bool      NeedShowIntro     = true;
    public bool      NeedUnlockBagBook = true;
    public float     MapOffSet;
    public bool      Ending;

    public PlayerDialog      PlayerDialog     = new PlayerDialog();
    public List<CrystalSave> CrystalFoundList = new List<CrystalSave>();
    public List<PowerUpSave> PowerUpList      = new List<PowerUpSave>();

    /// <summary>
    /// The saved result of a level; a level not played yet gives an empty record that is not stored.
    /// </summary>
    public LevelInfo LevelInfo(int level)
    {
        foreach (var info in LevelList)
            if (info.Level == level)
                return info;
        return new LevelInfo { Level = level };
    }

    public int TotalStars()
    {
        var stars = 0;
        foreach (var info in LevelList)
            stars += info.Stars;
        return stars;
    }

    /// <summary>
    /// Finds the crystal count by name, adding an empty one the first time it is asked for.
    /// </summary>
    public CrystalSave GetCrystalSave(string name)
    {
        foreach (var save in CrystalFoundList)
            if (save.Name == name)
                return save;

        var newSave = new CrystalSave { Name = name };
        CrystalFoundList.Add(newSave);
        return newSave;
    }
}
